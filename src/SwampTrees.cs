/*
 * A swamp tree that a spell toggles between alive and dried, with a random alive or dead clip and
 * a dried animator bool. While fireaspect is set, a spell only keeps the tree dried, until liquid
 * particles clear the fire; BurnDown sets that state. Each change blocks spells for 2 seconds.
 * Only dried trees are saved, by id with their fire flag, and loading replays a spell to reach the
 * saved state.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class SwampTrees : MonoBehaviour, IMagical, IDataPersistance
{

    [SerializeField] private Animator anim;
    public bool dried;
    private float cooldown;
    public bool fireaspect;

    [SerializeField] private AudioSource ass;
    [SerializeField] private AudioClip[] deadClips;
    [SerializeField] private AudioClip[] aliveClips;

    [SerializeField] private ParticleSystem hintPart;
    [SerializeField] private string id;
    private Flameable flam;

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
            flam?.StartCoroutine("Burning");
        }

        PlantChange(dried);
    }

    private void Update()
    {
        // The cooldown counts down every frame with no floor; a spell only needs it at or below
        // zero.
        cooldown -= Time.deltaTime;
    }

    public void Witching()
    {
        if (cooldown <= 0)
        {

            // A burning tree takes the dead branch even if it is already dried, which replays the
            // dead clip and the smoke.
            if (dried && !fireaspect)
            {
                ass.clip = aliveClips[Random.Range(0, aliveClips.Length)];
                dried = false;
            }
            else
            {
                ass.clip = deadClips[Random.Range(0, deadClips.Length)];
                MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
                dried = true;
            }

            PlantChange(dried);

            ass.Play();
            cooldown = 2;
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

    private void PlantChange(bool dried)
    {
        anim.SetBool("dried", dried);
    }

    void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Liquid"))
        {
            fireaspect = false;
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit(), false);
            MasterpieceSingletons.main.audioManager.Play3DVariants("fire_sssh", transform.position, Random.Range(1f, 1.3f));
        }
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }

    //----------data---------
    public void LoadData(GameData data)
    {
        // A saved id means the tree was dried: dried false makes Witching take its dead branch,
        // and a true flag then burns it down. With no entry, dried is forced true so Witching
        // revives the tree, unless it starts with fireaspect set.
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
            dried = true;
            Witching();
        }
        
    }

    public void SaveData(GameData data)
    {
        if (data.plants.ContainsKey(id))
        {
            data.plants.Remove(id);
        }

        if (dried)
        {
            // fireaspect is stored as the value and read back as fire.
            data.plants.Add(id, fireaspect);
        }
    }
}
