/*
 * While the player is inside this trigger volume, global fog density uses the inside value; when
 * the player leaves, it switches back to the outside value.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FogChangeTrigger : MonoBehaviour
{
    [SerializeField] private float fog_density_outside;
    [SerializeField] private float fog_density_inside;

    /// <summary>
    /// Set on exit and cleared on entry; while it is false, the stay callback keeps setting the
    /// inside density.
    /// </summary>
    private bool left;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            RenderSettings.fogDensity = fog_density_inside;
            left = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            RenderSettings.fogDensity = fog_density_outside;
            left = true;
        }
    }

    private void OnTriggerStay(Collider other)//удается зайти за грань и выйти в ту же сторону. откатываем
    {
        if (other.CompareTag("Player") && !left)
        {
            // Each stay callback writes the inside density again, so any other change to
            // fogDensity made during the stay is overwritten on the next physics step.
            RenderSettings.fogDensity = fog_density_inside;
        }
    }
}
