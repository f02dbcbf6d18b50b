/*
 * Makes a trigger volume act as water. Non-kinematic bodies that enter get a splash, a sound and
 * 15 extra drag, tracked in submerged so the drag is added and removed once per body; the player
 * is also flagged as submerged. While a body stays, a shared countdown runs and, at zero, moves it
 * to backPos, with the player shown the seconds left.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Water : MonoBehaviour
{
    [SerializeField] private Transform backPos;

    [SerializeField] private float soundPitch = 1f;

    private Collider col;

    private TMP_Text brief;

    private float cooldown;

    private List<Rigidbody> submerged;

    private void Awake()
    {
        submerged = new List<Rigidbody>();
    }

    private void Start()
    {
        brief = MasterpieceSingletons.main.uIElements.brief;
        col = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ignoreWater"))
        {
            return;
        }

        if (other.CompareTag("Player")) 
        {
            MasterpieceSingletons.main.playerManager.playerMovement.submerged = true;
        }

        if (other.TryGetComponent<Rigidbody>(out Rigidbody rb)) 
        {
            if (rb.isKinematic)
            {
                return;
            }

            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("splash", other.transform.position, new RaycastHit());
            MasterpieceSingletons.main.audioManager.Play3DVariants("splishy_splashy", other.transform.position, soundPitch);

            // Any entering body resets the one countdown shared by all bodies in the water.
            cooldown = 5f;

            if (!submerged.Contains(rb))
            {
                rb.drag += 15;
                submerged.Add(rb);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("ignoreWater"))
        {
            return;
        }

        if (other.TryGetComponent<Rigidbody>(out Rigidbody rb))
        {
            if (rb.isKinematic)
            {
                return;
            }

            if (other.CompareTag("Player")) 
            {
                // "f0" rounds to whole seconds, e.g. 3.6 shows as 4.
                brief.text = $"Hermes key activates in {cooldown.ToString("f0")} seconds";
            }
        }
        // The countdown drops once per staying collider each physics step, so two bodies in the
        // water run it down about twice as fast; colliders without a Rigidbody also count.
        cooldown -= Time.deltaTime;

        // rb is null for a collider without a Rigidbody, so such colliders are never moved.
        if (cooldown <= 0 && rb != null && backPos != null) 
        {
            other.transform.position = backPos.position;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent<Rigidbody>(out Rigidbody rb)) 
        {
            if (submerged.Contains(rb))
            {
                rb.drag -= 15;
                submerged.Remove(rb);
            }
        }

        if (other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.playerManager.playerMovement.submerged = false;
            brief.text = "";
        }
    }
}
