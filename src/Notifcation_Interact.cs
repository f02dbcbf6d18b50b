/*
 * This notification fires on interaction instead of on trigger entry, because OnTriggerEnter is
 * overridden with an empty body. It fires once, guarded by the inherited hit flag. A non-holdable
 * one fires at once on Interact. A holdable one ignores Interact and fires 0.2 seconds after its
 * first isHoldable query. Firing also hides an optional object and plays an optional particle
 * system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notifcation_Interact : Notifications, IInteractable,IHoldable
{
    [SerializeField] private GameObject objectToDisable;
    [SerializeField] private ParticleSystem particleToPlay;
    [SerializeField] private bool holdable;

    public override void OnTriggerEnter(Collider other)
    {

    }

    public void Interact()
    {
        if (holdable)
        {
            return;
        }
        if (!hit)
        {
            DoNotification();
            hit = true;
        }
    }

    public bool isHoldable()
    {
        if (!hit)
        {
            // Named coroutine start, so the string must match DelayNot exactly. Because hit is set
            // here before the delay, a later Interact cannot fire a second time. This also happens
            // when holdable is false.
            StartCoroutine("DelayNot");
            hit = true;
        }
        return holdable;
    }

    private void DoNotification()
    {
        base.Notificate();

        if (objectToDisable!=null)
        {
            objectToDisable.SetActive(false);
        }
        if (particleToPlay!=null)
        {
            particleToPlay.Play();
        }
    }

    IEnumerator DelayNot()
    {
        yield return new WaitForSeconds(0.2f);
        DoNotification();
    }

    public bool Interactable()
    {
        return true;
    }
}
