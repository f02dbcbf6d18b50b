/*
 * A checkpoint that moves a shared return-point transform to this spot when the player interacts,
 * with a notification, a sound and particles. While an object tagged ReturnPos is inside the
 * trigger, interaction is refused. With lightEffect on, entering and leaving fade the emission and
 * light colors between the default and set colors over about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointWater : MonoBehaviour, IInteractable
{
    bool interact = true;


    [SerializeField] private Transform returnPos;
    [SerializeField] private Transform thisPos;
    [SerializeField] private ParticleSystem part;

    [SerializeField] private bool lightEffect;
    [SerializeField] private Color defaultColor;
    [SerializeField] private Color setColor;
    [SerializeField] private MeshRenderer rendere;
    [SerializeField] private Light ligth;
    [SerializeField] private Color defaultLightColor;
    [SerializeField] private Color setLightColor;

    public void Interact()
    {
        if (!interact)
        {
            return;
        }

        // If returnPos carries the ReturnPos tag and a collider, moving it here fires
        // OnTriggerEnter, which turns interaction off until it leaves.
        returnPos.position = thisPos.position;//return pos set
        MasterpieceSingletons.main.gameManager.BriefNotification("Checkpoint Set!", 1);
        MasterpieceSingletons.main.audioManager.Play3DVariants("checkpoint2", transform.position, 2);

        part.Play();
    }

    public bool Interactable()
    {
        return interact;
    }

    IEnumerator LerpMaterial(Color a, Color b, Color lightA, Color lightB)
    {
        float progress = 0;

        // Progress rises by frame time, so the fade takes about one second. The last step can pass
        // 1, which Color.Lerp clamps.
        while (progress < 1)
        {
            progress += Time.deltaTime;
            // Mathf.Pow(2, 3.5) is about 11.3, which scales the emission color up as an HDR
            // intensity.
            rendere.material.SetVector("_EmissionColor", Color.Lerp(a, b, progress)*Mathf.Pow(2f, 3.5f));
            ligth.color = Color.Lerp(lightA, lightB, progress);
            Debug.Log(progress);
            yield return null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("ReturnPos"))
        {
            interact = false;

            if (lightEffect)
            {
                StartCoroutine(LerpMaterial(defaultColor, setColor, defaultLightColor, setLightColor));
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("ReturnPos"))
        {
            interact = true;

            if (lightEffect)
            {
                StartCoroutine(LerpMaterial(setColor, defaultColor, setLightColor, defaultLightColor));
            }
        }
    }
}
