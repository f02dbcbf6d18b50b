/*
 * An interactable that is always available and starts a particle effect. When the particles hit an
 * object tagged Waterway, every mesh renderer on that object and its children is turned on.
 */
using UnityEngine;

public class WaterSource : MonoBehaviour, IInteractable
{
    [SerializeField] private ParticleSystem sprinklyPart;
    public void Interact()
    {
        sprinklyPart.Play();
    }

    void OnParticleCollision(GameObject other) {
        if(other.CompareTag("Waterway"))
        {
            MeshRenderer[] rends = other.GetComponentsInChildren<MeshRenderer>();
            foreach (var item in rends)
            {
                item.enabled = true;
            }
        }
    }

    public bool Interactable()
    {
        return true;
    }
}
