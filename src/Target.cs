/*
 * This object has health and can take damage, can be marked holdable, and saves its health under
 * its id in GameData.damageable_objects. Damage lowers health only while health is above zero. The
 * first hit after health reaches zero or below detaches child decal projectors and runs OnDeath.
 * OnDeath plays a break sound for the wood particle, spawns the named particle, hides every child
 * mesh renderer, and disables the collider. Loading a saved health at or below zero runs OnDeath
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Target : MonoBehaviour, IDamageable,IHoldable,IDataPersistance
{
    [SerializeField] private float health = 100;

    /// <summary>
    /// Collected once in Awake; by default this includes only renderers on active objects at that
    /// time.
    /// </summary>
    private MeshRenderer[] meshRenderers;
    private bool dead;

    [SerializeField] private bool holdable;
    [SerializeField] string destroy_part_name;
    [SerializeField] string destroy_sound_name;

    /// <summary>
    /// Key for the saved health; each target needs its own value, generated from the context menu.
    /// </summary>
    [SerializeField] string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }
    private void Awake()
    {
        meshRenderers = GetComponentsInChildren<MeshRenderer>();
    }

    public void Damage(float damage)
    {
        if (!dead)
        {
            if (health > 0)
            {
                // Death comes one hit late: with health 100, hits of 60 leave 40, then -20, and
                // only the third hit runs OnDeath.
                health -= damage;
            }
            else
            {
                ReleaseDecals();   
                OnDeath();
            }
        }
    }

    public void ReleaseDecals()
    {
        DecalProjector[] decals = GetComponentsInChildren<DecalProjector>();
        foreach (DecalProjector decal in decals)
        {
            // Detaching the decals before the meshes are hidden leaves bullet decals in the world.
            decal.transform.parent = null;
        }
    }

    public void GunshotWound(RaycastHit hit, Transform source)
    {
    }

    public void ImpactForce(Transform fpsCam, float force)
    {
        Rigidbody rb = this.GetComponent<Rigidbody>();
        if (rb!=null)
        {
            // The push follows the camera's forward direction, not the hit point.
            rb.AddForce(fpsCam.forward*force,ForceMode.Impulse);
        }
    }

    public bool Dead()
    {
        // This reports true as soon as health is at or below zero, even before OnDeath has run, as
        // with the -20 case above.
        if (health <= 0)
        {
            return true;
        }

        return false;
    }

    public bool isHoldable()
    {
        if (holdable)
        {
            return true;
        }
        return false;
    }

    private void OnDeath()
    {
        dead = true;
        // The break sound plays only for this particle name; the integer range picks a sound from
        // 1 to 5.
        if (destroy_part_name == "wood_destr")
        {
            MasterpieceSingletons.main.audioManager.Play3D("wood_break"+Random.Range(1,6), this.transform.position);
        }
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle(destroy_part_name, this.transform.position, new RaycastHit(), false);
        foreach (MeshRenderer render in meshRenderers)
        {
            render.enabled = false;
        }
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
        // dead is true at this point, so the object stays active with its renderers and collider
        // turned off.
        gameObject.SetActive(dead);
    }

    public void LoadData(GameData data)
    {
        float savedHealth;
        // With no saved entry, the inspector health stays as it is.
        if (data.damageable_objects.TryGetValue(id, out savedHealth))
        {
            health = savedHealth;
            if (health<=0)
            {
                OnDeath();
            }
        }
    }

    public void SaveData(GameData data)
    {
        // Removing first means Add never meets an existing key.
        if (data.damageable_objects.ContainsKey(id))
        {
            data.damageable_objects.Remove(id);
        }
        data.damageable_objects.Add(id, this.health);
    }
}
