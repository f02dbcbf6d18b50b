/*
 * A plant that a spell toggles between alive and dried, picking a random alive or dead clip and
 * driving either a bush's Open bool or a tree's dried bool, plus an optional leaf animator. While
 * fireaspect is set the plant burns, and a spell cannot revive it until liquid particles clear the
 * fire; BurnDown sets that state. A pomegranate tree revived by a spell shows its fruit 3 seconds
 * later, through the shared cooldown in Update. Saving stores a dried plant's id with its fire
 * flag, or the id plus an alive suffix for a living plant, and loading replays spells to rebuild
 * that state.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class Plants : MonoBehaviour, IMagical, IDataPersistance
{
    [SerializeField] private GameObject pomegranate;
    [SerializeField] private Animator anim;
    [SerializeField] private Animator animL;
    [SerializeField] private bool bush;
    [SerializeField] private bool pomegranateTree;
    /// <summary>
    /// done is true only while a fruit is waiting to appear.
    /// </summary>
    private bool done;
    public bool dried;
    private float cooldown;
    public bool fireaspect;

    private Flameable flam;

    [SerializeField] private AudioSource ass;
    [SerializeField] private AudioClip[] deadClips;
    [SerializeField] private AudioClip[] aliveClips;

    [SerializeField] private ParticleSystem hintPart;
    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    void Start()
    {
        flam = GetComponent<Flameable>();
        if (fireaspect)
        {
            dried = true;
            // The coroutine is started by name on the Flameable, so it runs only if this object
            // has one.
            flam?.StartCoroutine("Burning");
        }

        PlantChange(dried);
    }

    private void Update()
    {
        if (cooldown >= 0)
        {
            cooldown -= Time.deltaTime;

            // The null check skips trees that have no fruit object.
            if ( cooldown <= 0 && pomegranateTree && done && pomegranate != null)//pomegranate generation
            {
                pomegranate.SetActive(true);
                done = false;
            }
        }
    }

    public void Witching()
    {
        // An empty id is filled in here, so SaveData can record the plant during this run.
        if (string.IsNullOrEmpty(id))
        {
            GenerateGuid();
        }
        if (cooldown <= 0)
        {
            

            // A burning plant takes the dead branch even if it is already dried, which replays the
            // dead clip and the smoke.
            if (dried && !fireaspect)
            {
                ass.clip = aliveClips[Random.Range(0, aliveClips.Length)];
                dried = false;
                if (pomegranateTree)
                {
                    // This 3 second fruit timer is kept by the cooldown below.
                    cooldown = 3;
                    done = true;
                }
            }
            else
            {
                ass.clip = deadClips[Random.Range(0, deadClips.Length)];
                MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
                dried = true;           
            }

            PlantChange(dried);

            ass.Play();

            // Cooldown blocks another spell for 2 seconds, or till the fruit comes.
            cooldown = Mathf.Max(cooldown, 2);
        }
    }

    private void PlantChange(bool dried)
    {
        if (bush)
        {
            anim.SetBool("Open", !dried);
        }
        else
        {
            anim.SetBool("dried", dried);
        }
        if (animL != null)
        {
            animL.SetBool("leafs", dried);
        }
    }

    public void BurnDown()
    {
        ass.clip = deadClips[Random.Range(0, deadClips.Length)];
        ass.Play();

        PlantChange(true);
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
        cooldown = 2;

        dried = true;
        fireaspect = true;
    }

    void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Liquid"))
        {
            fireaspect = false;
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
            MasterpieceSingletons.main.audioManager.Play3DVariants("fire_sssh", transform.position, Random.Range(1f,1.3f));
        }
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }

    //----------save---------

    public void LoadData(GameData data)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        // An id key means the plant was dried. dried is set false so the Witching call takes its
        // dead branch; cooldown starts at 0, so that first call passes. A true fire flag then
        // burns the plant down and restarts the burning.
        if (data.plants.TryGetValue(id, out bool fire))
        {
            dried = false;
            Witching();
            if (fire)
            {
                BurnDown();
                flam?.StartCoroutine("Burning");
            }


        }
        else
        {
            // Saved alive: one that starts dry or burning is revived.
            if (data.plants.ContainsKey(id + "-alive") && (dried || fireaspect))
            {
                // Setting dried true and fireaspect false sends Witching into its revive branch,
                // which on a pomegranate tree also starts the fruit timer.
                dried = true;
                fireaspect = false;
                Witching();
            }
            return;
        }
    
    }

    public void SaveData(GameData data)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        if (data.plants.ContainsKey(id))
        {
            data.plants.Remove(id);
        }
        // Both keys are cleared first, so only one of them exists per plant after saving.
        data.plants.Remove(id + "-alive");

        if (dried)
        {
            // The fire flag is stored as the value and read back as fire in LoadData.
            data.plants.Add(id, fireaspect);
        }
        else
        {
            data.plants.Add(id + "-alive", false);
        }
    }
}
