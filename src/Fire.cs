using UnityEngine;

/// <summary>
/// Fire that starts Flameable objects burning or cooking on contact, and reacts to liquid.
/// </summary>
public class Fire : MonoBehaviour
{
    [SerializeField] private float playerDamage;

    private void Awake()
    {
        
    }

    private void OnTriggerEnter(Collider other)//Flameable with fire trigger, immediate burn
    {
        Flameable flameable = GetFlameable(other.gameObject);

        if (flameable == null)
        {
            return;
        }
        // The burns flag prevents a second coroutine while one is already running.
        if (!flameable.burns)//check if object has been burning to not overlap, else its overlaps the same couritinue every frame trigger stay
        {
            if (!flameable.cookable)
            {
                // The coroutine runs on the flameable, so putting it out stops the burning.
                flameable.StartCoroutine(flameable.Burning());
            }
            else
            {
                // Cooking never sets burns, so a new touch restarts the one cooking wait.
                flameable.StopAllCoroutines();
                flameable.StartCoroutine(flameable.Cooking());
            }
        }
        
    }

    /// <summary>
    /// Looks on the object first, then one level up on its parent only.
    /// </summary>
    Flameable GetFlameable(GameObject go)
    {
        go.TryGetComponent(out Flameable fl); 
        if (fl != null)
        {
            return fl;
        }
        else if (go.transform.parent != null && go.transform.parent.TryGetComponent(out Flameable f))
        {
            return f;
        }
        else
        {
            return null;
        }      
    }

    void OnParticleCollision(GameObject other)
    {
        // Liquid only plays the hiss and smoke; the fire itself stays on.
        if (other.CompareTag("Liquid"))
        {
            MasterpieceSingletons.main.audioManager.Play3DVariants("fire_sssh", transform.position, Random.Range(0.8f, 1.2f));
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
        }
    }

}
