using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns pooled decals, and plays particles that have a single shared instance each.
/// </summary>
public class SpawnObject : MonoBehaviour
{
    [Header("Particles No Pool")]
    public Dictionary<string, ParticleSystem> noPoolParticles;

    [SerializeField]
    private ParticleSystem bumpImpact;
    [SerializeField]
    private ParticleSystem blood_sprunk;
    [SerializeField]
    private ParticleSystem blood_splash;
    [SerializeField]
    private ParticleSystem blood_explosion;
    [SerializeField]
    private ParticleSystem blood_smoke;

    [Header("Enemy destroy")]
    [SerializeField]
    private ParticleSystem skeleton_gore;
    [SerializeField]
    private ParticleSystem robot_gore;
    [SerializeField]
    private ParticleSystem gore_guts;

    [Header("Object destroy")]
    [SerializeField]
    private ParticleSystem wood_destr;
    [SerializeField]
    private ParticleSystem silver_destr;
    [SerializeField]
    private ParticleSystem black_silver_destr;
    [SerializeField]
    private ParticleSystem glass_destr;
    [SerializeField]
    private ParticleSystem chain_part;
    [SerializeField]
    private ParticleSystem long_chain_part;
    [SerializeField]
    private ParticleSystem destVaza_part;
    [SerializeField]
    private ParticleSystem destVaza_green_part;
    [SerializeField]
    private ParticleSystem smoll_glass_destr;
    [SerializeField]
    private ParticleSystem stone_boom;
    [SerializeField]
    private ParticleSystem cave_stone_boom;

    [Header("Pickup take")]
    [SerializeField]
    private ParticleSystem health_pickup;
    [SerializeField]
    private ParticleSystem ammo_mix_pickup;
    [SerializeField]
    private ParticleSystem sShotgun_ammo_pickup;
    [SerializeField]
    private ParticleSystem gGun_ammo_pickup;
    [SerializeField]
    private ParticleSystem pistol_ammo_pickup;
    [SerializeField]
    private ParticleSystem coin_take;
    [SerializeField]
    private ParticleSystem set_dest_part;
    [SerializeField]
    private ParticleSystem travel_denied;

    [Header("World")]
    [SerializeField]
    private ParticleSystem smoke;
    [SerializeField]
    private ParticleSystem splash;

    [Header("Misc")]
    [SerializeField]
    private ParticleSystem lightup_flash;

    void Awake()
    {
        // Keys must match the names passed by callers. The pickup ammo and health particles are
        // not registered, so looking them up throws KeyNotFoundException.
        noPoolParticles = new Dictionary<string, ParticleSystem>()
        {
            {"bumpImpact", bumpImpact},
            {"blood_sprunk", blood_sprunk},
            {"blood_splash", blood_splash},
            {"blood_explosion", blood_explosion},
            {"blood_smoke", blood_smoke},
            {"skeleton_gore", skeleton_gore},
            {"robot_gore", robot_gore},
            {"gore_guts", gore_guts},
            {"wood_destr", wood_destr},
            {"silver_destr", silver_destr},
            {"black_silver_destr", black_silver_destr},
            {"glass_destr", glass_destr},
            {"chain_part", chain_part},
            {"long_chain_part", long_chain_part},
            {"destVaza_part", destVaza_part},
            {"destVaza_green_part", destVaza_green_part},
            {"smoll_glass_destr", smoll_glass_destr},
            {"coin_take", coin_take},
            {"set_dest_part", set_dest_part},
            {"travel_denied", travel_denied},
            {"stone_boom", stone_boom},
            {"cave_stone_boom", cave_stone_boom},
            {"smoke", smoke},
            {"splash", splash},
            {"lightup_flash", lightup_flash}
        };
    }

    /// <summary>
    /// poolName must be a key from ObjectPooler.pools, or the lookup throws.
    /// </summary>
    public void SpawnObjectFromPool(string poolName, RaycastHit ray, bool randomRot)
    {
        // Get the object from the pool based on the provided pool name.
        // The pools dictionary is a dictionary that maps pool names to their respective object pools.
        // It is created in ObjectPooler's Awake method.
        GameObject pooledObject = MasterpieceSingletons.main.objectPooler.pools[poolName].Get();

        // Position the (decal) object at the hit point of the ray, and rotate it to face away from the surface it was hit on (using the normal of that surface).
        pooledObject.transform.position = ray.point;
        // A decal faces into the surface, along -normal. Particles below face outward, along
        // +normal.
        pooledObject.transform.rotation = Quaternion.LookRotation(-ray.normal);

        // If we want to randomize the rotation of the object, we can do that as well.
        if(randomRot)
            pooledObject.transform.Rotate(transform.localRotation.x, transform.localRotation.y, Random.Range(0, 360));

        // We want to set the decal as a child of the object it was hit on, so it moves with that object if it moves (for example, if it's a door that we shoot and it moves).
        // This is optional, but it makes the decals look more realistic and natural.
        pooledObject.transform.SetParent(ray.collider.gameObject.transform);
    }

    /// <summary>
    /// Each name has one shared ParticleSystem, so a second call moves and restarts the effect
    /// already playing.
    /// </summary>
    public void SpawnNoPoolParticle(string particleName, Vector3 pos, RaycastHit ray = default, bool useRay = false)
    {
        ParticleSystem part = noPoolParticles[particleName];
        if (!useRay)
        {
            part.gameObject.transform.position = pos;
        }
        else
        {
            part.gameObject.transform.position = ray.point;
            part.gameObject.transform.rotation = Quaternion.LookRotation(ray.normal);
        }
    
        part.Play();
    }
}
