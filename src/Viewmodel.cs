/*
 * Runs the first-person weapon: it switches on scroll behind a half-second lock and attacks on
 * fire behind a per-weapon cooldown. Attacks with the weapon in slot 2 also cast a damaging ray.
 * Update counts both timers down, and Attack and NextWeapon check them first.
 */
using UnityEngine;

public class Viewmodel : MonoBehaviour, IInputBinds
{
    [SerializeField]
    private int weaponIndex;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Weapon[] weapons;
    [SerializeField]
    private ParticleSystem[] weaponParticles;
    [SerializeField]
    private string[] weaponSounds;


    /// <summary>
    /// NextWeapon clears this after a switch, and Update sets it again once cooldown runs out.
    /// </summary>
    private bool canSwitch = true;

    private float cooldown;
    /// <summary>
    /// An attack is allowed only below zero. This starts at 0, so Update must tick once before the
    /// first attack works.
    /// </summary>
    private float attackCooldown;

    // Start is called before the first frame update
    void Start()
    {
        NextWeapon(weaponIndex);

        MasterpieceSingletons.main.uIElements.playerAmmo.text = "";

        fpsCam = MasterpieceSingletons.main.playerManager.mainCamera.transform;
    }

    void Attack()
    {
        if(!weapons[weaponIndex].obtained)
        {
            return;
        }
        if(attackCooldown >= 0)
        {
            return;
        }
        if(MasterpieceSingletons.main.gameManager.gamePaused)
        {
            return;
        }

       
        anim.SetTrigger("Attack");


        //shoot gun
        if (weaponIndex == 2)
        {
            Shoot();
        }


        // With a cooldown of 0.8, about 0.8 seconds of Update ticks bring it below zero, and the
        // next attack passes.
        attackCooldown = weapons[weaponIndex].attackCooldown;
    }

    // Update is called once per frame
    void Update()
    {
        // Each timer ticks only while at or above zero, so it settles just below zero instead of
        // falling forever.
        if(cooldown >= 0)
        {
            cooldown -= Time.deltaTime;
            if(cooldown <= 0)
            {
                canSwitch = true;
            }
        }

        if(attackCooldown >= 0)
        {
            attackCooldown -= Time.deltaTime;
        }
    }

    void NextWeapon(int index)
    {
        if(!canSwitch)
        {
            return;
        }

        // Past the end, the index wraps to 1, not 0.
        if(index >= weapons.Length)
        {
            index = 1;
        }
        
        for(int i = 0; i < weapons.Length; i++)
        {
            
            if(i == index)
            {

                if(weapons[i].obtained)
                {
                    weaponIndex = index;
                    anim.SetTrigger("NextWeapon");
                    anim.SetInteger("WeaponIndex", weaponIndex);
                    cooldown = .5f;
                    canSwitch = false;
                }
                else
                {
                    // An unobtained target moves the index forward one slot, so the next i in the
                    // loop can match. With 4 weapons and slot 1 unobtained, the target becomes 2. If
                    // nothing matches, the weapon stays the same.
                    index += 1;
                }

                
                
            }
        }
        return;
    }

    void Shoot()
    {
        RaycastHit hit;
        // The ray starts at the camera and reaches 50 units forward.
        if (Physics.Raycast(fpsCam.position, fpsCam.transform.forward, out hit, 50))
        {
            
            IDamageable dm = hit.transform.GetComponent<IDamageable>();

            // Only a hit object with an IDamageable takes 25 damage, a push of 12 to 20, and the
            // gunshot wound call.
            dm?.Damage(25);
            dm?.ImpactForce(fpsCam, Random.Range(12f, 20f));

            dm?.GunshotWound(hit, hit.transform);

            Debug.Log("hit: "+ hit.transform.gameObject.name);
        }

        return;
    }

    public void AttackEffect(int particleIndex = 0)
    {
        weaponParticles[particleIndex].Play();
    }

    public void WeaponSound(int soundIndex)
    {
        MasterpieceSingletons.main.audioManager.Play3D(weaponSounds[soundIndex], transform.position);
    }

    public void AcquireWeapon(int index)
    {
        if(weapons[index].obtained)
        {
            return;
        }

        weapons[index].obtained = true;
        MasterpieceSingletons.main.gameManager.BriefNotification("Acquired " + weapons[index].name + "!", 2);

        // The switch is skipped while the half-second lock from a recent switch is still on.
        NextWeapon(index);

    }

    public void RefreshBinds(PlayerControlls controlls)
    {
        controlls.Player.Fire.started += _ => Attack();
        // Scrolling asks for the next slot, and NextWeapon wraps the index and steps past
        // unobtained slots.
        controlls.UI.ScrollWheel.performed += _ => NextWeapon(weaponIndex + 1);
    }

    /// <summary>
    /// Set in Start, and Shoot casts from it.
    /// </summary>
    Transform fpsCam;
}
