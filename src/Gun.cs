/*
 * Drives a first-person magic gun and flashlight from input flags. RefreshBinds sets the shooting,
 * flashing and scroll values from input events. Each Update advances the shot timer and winds down
 * the shared cooldown that ends the firing or flashing effects. Outside pause, water and object
 * holding, it calls Shoot or Flash when exactly one button is held. Shoot raycasts along a
 * jittered direction and plays the impact effect, while OnGunShot/StopShot and Flash/StopFlash
 * start their effects once per burst and stop them after the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.InputSystem;
using static PlayerControlls;


public class Gun : MonoBehaviour, IInputBinds
{
    [SerializeField] private GunData gunData;
    [SerializeField] private Transform fpsCam;
    [SerializeField] Animator anim;

    [SerializeField] ParticleSystem fire_part;
    [SerializeField] ParticleSystem impact_part;

    [SerializeField] GameObject flashlightObj;
    [SerializeField] Light flashlight_Light;
    [SerializeField] ParticleSystem[] flash_parts;
    [SerializeField] Color flash_color;

    [SerializeField] AudioSource ass;
    [SerializeField] AudioClip[] flashlight_sounds;

    Vector2 scrollValue;
    /// <summary>
    /// Running hue shift added on every scroll; nothing here resets it, so it accumulates across
    /// scrolls.
    /// </summary>
    float hueOffset = 0f;

    private float timeSinceLastShot;

    /// <summary>
    /// Shared by firing and flashing: it counts up after a shot or flash and stops the effects once
    /// it reaches 0.3 seconds.
    /// </summary>
    private float cooldown;

    /// <summary>
    /// shootinA makes Update count the cooldown for firing; shootinS records that the firing
    /// effects are already running.
    /// </summary>
    bool shootinA;
    bool shootinS;

    bool flashingA;
    bool flashingS;


    bool shooting;
    bool flashing;

    Coroutine flashlightSoundRoutine;

    private void Awake()
    {
        flashlightObj.SetActive(false);
        ChangeFlashColor();
    }

    public void StartReload(bool noAmmo)
    {
    }

    /// <summary>
    /// Fire rate is per minute, so the gap is 60/fireRate seconds: at 600, a shot needs more than
    /// 0.1 s since the last one.
    /// </summary>
    private bool CanShoot() => !gunData.reloading && timeSinceLastShot > 1f/(gunData.fireRate / 60f) && this.isActiveAndEnabled;

    private void Shoot()
    {
        // Called every frame while fire is held; CanShoot turns that into one shot per fire-rate
        // interval.
        if (gunData.currentAmmo > 0 && CanShoot()) 
        {
            if (!flashing)
            {
                if (Physics.Raycast(fpsCam.position, GetShootingDirection(), out RaycastHit hit, gunData.maxDistance))
                {
                    // Only hit objects carrying an IMagical component react, but the impact effect
                    // plays on any hit.
                    hit.transform.GetComponent<IMagical>()?.Witching();

                    impact_part.transform.position = hit.point;
                    impact_part.transform.rotation = Quaternion.LookRotation(hit.normal);
                    impact_part.Play();

                }

                shootinA = true;
                // Resetting the cooldown keeps the firing effects alive while shots keep coming
                // within 0.3 s of each other.
                cooldown = 0;
                timeSinceLastShot = 0;
                OnGunShot();
            }
        }
    }

    private void Update()
    {
        timeSinceLastShot += Time.deltaTime;

        #region Cooldowns
        // Example: last shot at t=0; cooldown reaches 0.3 about 0.3 s later, and StopShot clears
        // shootinA, which stops this counting.
        if(cooldown <= 0.4f && shootinA)
        {
            cooldown += Time.deltaTime;

            if(cooldown >= 0.3f)
            {                
                StopShot();
            }
        }

        if(cooldown <= 0.4f && flashingA)
        {
            cooldown += Time.deltaTime;

            if (cooldown >= 0.3f)
            {
                StopFlash();
            }
        }
        #endregion

        if (!MasterpieceSingletons.main.gameManager.gamePaused && !MasterpieceSingletons.main.playerManager.playerMovement.submerged && !MasterpieceSingletons.main.playerManager.holdObjects.HoldingObject())
        {
            if (shooting && !flashing)
            {
                flashing = false;
                Shoot();
            }
            else if (flashing && !shooting)
            {
                shooting = false;
                Flash();
            }
        }
    }


    #region Actions

    private void OnGunShot()
    {
        // Audio, animation and particles start only on the first shot of a burst; later shots just
        // set shootinS again.
        if(!shootinS && !flashing)
        {
            MasterpieceSingletons.main.audioManager.Play("magic");
            anim.SetBool("Firing", true);

            shootinA = true;
            fire_part.Play();
        }

        shootinS = true;
    }

    private void StopShot()
    {
        if(shootinS)
        {
            fire_part.Stop();
            anim.SetBool("Firing", false);

            MasterpieceSingletons.main.audioManager.Stop("magic");


            shootinA = false;
        }

        shootinS = false;
    }


    private void Flash()
    {
        if(!shooting)
        {
            if(CanShoot())
            {
                timeSinceLastShot = 0;

                cooldown = 0;
            }
            // Set on every call, so a Flash let go before the fire-rate interval still times out.
            flashingA = true;
        }

        // Light, animation and sound start once per hold; flashingS keeps them from restarting
        // every frame.
        if(!flashingS)
        {
            flashlightObj.SetActive(true);
            anim.SetBool("Flashing", true);

            Flashlight_Sound();
        }

        flashingS = true;
    }

    private void StopFlash()
    {
        if (flashingS)
        {
            flashlightObj.SetActive(false);
            anim.SetBool("Flashing", false);

            // Stopping the coroutine keeps it from queuing another clip, and ass.Stop cuts the
            // clip already playing.
            if (flashlightSoundRoutine != null)
            {
                StopCoroutine(flashlightSoundRoutine);
                flashlightSoundRoutine = null;
            }
            ass.Stop();

            flashingA = false;
        }

        flashingS = false;
    }


    public void StopActions()
    {
        StopFlash();
        StopShot();
    }
    #endregion

    #region Misc
    /// <summary>
    /// One notch of 120 shifts hue by 120 × 0.000005 = 0.0006, so about 1667 notches go once round
    /// the colour wheel.
    /// </summary>
    private void ChangeFlashColor()
    {
        //one scroll = 120
        hueOffset += scrollValue.y * 0.001f * 0.005f;

        Color.RGBToHSV(flash_color, out float Hue, out float S, out float V);
        Hue += hueOffset;
        // Wraps hue into 0..1, as HSVToRGB expects, negative offsets included.
        Hue = Mathf.Repeat(Hue, 1);

        // flash_color stays the base colour that hueOffset, the whole offset so far, shifts.
        Color color = Color.HSVToRGB(Hue, S, V, false);

        foreach (var part in flash_parts)
        {
            var main = part.main;
            main.startColor = color;
        }

        flashlight_Light.color = color;
    }
    /// <summary>
    /// Aims at a point maxDistance ahead and offsets each axis by up to ±inacuracyDistance; with
    /// 100 and 2 the point lands within 2 units per axis of the centre line.
    /// </summary>
    private Vector3 GetShootingDirection()
    {
        Vector3 targetPosition = fpsCam.position + fpsCam.forward * gunData.maxDistance;
        targetPosition = new Vector3(targetPosition.x - UnityEngine.Random.Range(-gunData.inacuracyDistance, gunData.inacuracyDistance),
            targetPosition.y - UnityEngine.Random.Range(-gunData.inacuracyDistance, gunData.inacuracyDistance),
            targetPosition.z - UnityEngine.Random.Range(-gunData.inacuracyDistance, gunData.inacuracyDistance));

        return (targetPosition - fpsCam.position).normalized;
    }



    /// <summary>
    /// Plays one clip and waits its length, then picks another random clip while flash is still
    /// held, so the sound loops with variety.
    /// </summary>
    IEnumerator Flashlight_sound_loop(int index)
    {
        ass.clip = flashlight_sounds[index];
        ass.Play();
        yield return new WaitForSeconds(flashlight_sounds[index].length);

        if (flashing)
            Flashlight_Sound();
    }

    private void Flashlight_Sound()
    {
        flashlightSoundRoutine = StartCoroutine(Flashlight_sound_loop(UnityEngine.Random.Range(0, flashlight_sounds.Length)));
    }
    #endregion

    public void RefreshBinds(PlayerControlls c)
    {
        // Each call adds handlers to the given controls instance; SettingsManager passes in a
        // fresh instance after rebinding.
        c.Player.Fire.started += x => shooting = true;
        c.Player.Fire.canceled += x => shooting = false;
        c.Player.Flash.started += x => flashing = true;
        c.Player.Flash.canceled += x => flashing = false;

        // scrollValue is stored before the colour change, so each change uses its own event's value.
        c.Player.WeaponScroll.performed += x => scrollValue = x.ReadValue<Vector2>();

        c.Player.WeaponScroll.performed += x => ChangeFlashColor();
    }
}
