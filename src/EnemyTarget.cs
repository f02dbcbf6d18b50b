/*
 * Tracks an enemy's health and turns hits into blood effects, a corpse state and then removal.
 * Once health falls under remainsHealth, Corpse runs at most once per instance. The next hit after
 * health is zero or below calls ReleaseDecals instead, which detaches decals and runs OnDeath to
 * spawn gore and destroy the object.
 */
using UnityEngine;

public class EnemyTarget : MonoBehaviour, IDamageable
{
    [SerializeField] float health = 100f;
    bool isRemains;
    [SerializeField] int remainsHealth;
    
    public bool hasBlood;
    [SerializeField] string gore_name;
    [SerializeField] Transform model;
    Vector3 guts_pos;
    
    bool dead;
    [SerializeField] Animator anim;
    [SerializeField] MonoBehaviour script;
    [SerializeField] UnityEngine.AI.NavMeshAgent agent;

    int randomBlood;

    /// <summary>
    /// Example with 100 health and remainsHealth 30: a 60 hit leaves 40, a second leaves -20 and
    /// calls Corpse, and only a third reaches the else branch.
    /// </summary>
    public void Damage(float damage)
    {
        if (!dead)
        {
            if (health > 0)
            {
                health -= damage;
            }
            else
            {
                ReleaseDecals();
                dead = true;
            }

            if (health < remainsHealth && !isRemains)
            {
                Corpse();
                isRemains = true;
            }

        }
    }

    public void GunshotWound(RaycastHit hit, Transform source)
    {
        if (hasBlood)
        {
            // Integer Random.Range excludes the upper bound, so 0, 1 and 2 each pick one of the
            // three particles.
            randomBlood = Random.Range(0, 3);

            if (randomBlood == 1)
            {
                MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("blood_sprunk", transform.position, hit, true);
            }
            else if (randomBlood == 0)
            {
                MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("blood_splash", transform.position, hit, true);
            }
            else if (randomBlood == 2)
            {
                MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("blood_smoke", transform.position, hit, true);
            }

            // The ray continues the shot's direction past the hit point for up to 3 units, so
            // blood lands on a surface behind the enemy.
            Vector3 dir = hit.point - source.position;
            if (Physics.Raycast(hit.point, dir, out RaycastHit decals, 3, MasterpieceSingletons.main.gameManager.layers["ignorePlayerEnemy"]))
            {
                MasterpieceSingletons.main.spawnObject.SpawnObjectFromPool(
                    "bloodSplashDecal_pool",
                    decals,
                    true
                    );
            
            }
        }
    }
    
    public void ReleaseDecals()
    {
        // Keeping world position lets each projector stay in place after OnDeath destroys this
        // object.
        foreach (var projector in GetComponentsInChildren<UnityEngine.Rendering.Universal.DecalProjector>())
        {
            projector.transform.SetParent(null, true);
        }

        OnDeath();
    }

    public void ImpactForce(Transform fpsCam, float force)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
            body.AddForce(fpsCam.forward * force, ForceMode.Impulse);
    }

    /// <summary>
    /// Reads health directly, so it returns true before Damage sets the dead flag.
    /// </summary>
    public bool Dead()
    {
        if (health <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void Corpse()
    {
        agent.isStopped = true;
        
        if (script != null)
        {
            script.enabled = false;
        }

        anim.SetTrigger("death");
    }
    
    void OnDeath()
    {
        // Gore starts half a unit above the model, and the downward ray searches 5 units for a
        // floor to splatter.
        guts_pos = new Vector3(model.position.x, model.position.y + 0.5f, model.position.z);

        if (hasBlood)
        {
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("blood_explosion", guts_pos, default, false);

            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle(gore_name, guts_pos, default, false);
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("gore_guts", guts_pos, default, false);

            if (Physics.Raycast(guts_pos, Vector3.down, out RaycastHit decals, 5, MasterpieceSingletons.main.gameManager.layers["ignorePlayerEnemy"]))
            {
                MasterpieceSingletons.main.spawnObject.SpawnObjectFromPool(
                    "bloodSplatterDecal_pool",
                    decals,
                    true
                );
            }
        }
        
        Destroy(gameObject);
    }
}
