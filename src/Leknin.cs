/*
 * A plant that a spell raises or sinks through an animator bool, with a particle that plays while
 * it is sunk and a random sound. Each spell toggles the state and then locks further spells for at
 * least 2 seconds. A timed plant that rises gets a longer cooldown, after which Update sinks it
 * again by forcing a spell through. Saving stores only whether the plant is open, and loading
 * replays a spell from the opposite state to reach it.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class Leknin : MonoBehaviour, IMagical, IDataPersistance
{
    private float cooldown;
    private bool canDo = true;

    [SerializeField] private bool timed;
    [SerializeField] private float timedTime;
    [SerializeField] private bool open;
    [SerializeField] private Animator anim;
    [SerializeField] private ParticleSystem part;
    /// <summary>
    /// done is false only while a timed rise waits to sink back.
    /// </summary>
    private bool done = true;
    [SerializeField] private ParticleSystem hintPart;

    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void Start()
    {
        if (open)
        {
            part.Stop();
        }
        else
        {
            part.Play();
        }
        anim.SetBool("Open", open);
    }

    private void Update()
    {
        if (cooldown >= 0)
        {
            cooldown -= Time.deltaTime;

            if (cooldown <= 0 && !done)
            {
                // Forces open and canDo so the Witching call below takes the sink branch.
                open = true;
                canDo = true;
                Witching();
                done = true;
            }

            // canDo reopens after the cooldown, limiting spells to one every 2 seconds (a timed rise
            // holds them till it goes back).
            if (!canDo && cooldown <= 0)
            {
                canDo = true;
            }
        }
    }

    public void Witching()
    {
        if (canDo)
        {
            // The integer Range(1, 4) picks sound variants 1 to 3.
            int value = Random.Range(1, 4);
            if (open)
            {
                part.Play();
                MasterpieceSingletons.main.audioManager.Play3D("leknin_sink" + value, transform.position);
            }
            else
            {
                part.Stop();
                if (timed)
                {
                    // Kept below unless shorter than the 2 seconds between spells.
                    cooldown = timedTime;
                    done = false;
                }
                MasterpieceSingletons.main.audioManager.Play3D("leknin_float" + value, transform.position);
            }
            anim.SetBool("Open", !open);
            open = !open;


            canDo = false;
            cooldown = Mathf.Max(cooldown, 2);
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

        // A stored id means the plant was open. Loading sets the opposite state and calls
        // Witching, so sound and particles play and the 2 second lock starts: saved open sets open
        // false, and Witching raises it back to open.
        if (data.plants.TryGetValue(id, out bool fire))
        {
            open = false;
            Witching();
        }
        else
        {
            open = true;
            Witching();
        }

    }

    public void SaveData(GameData data)
    {
        if (data.plants.ContainsKey(id))
        {
            data.plants.Remove(id);
        }

        if (open)
        {
            // The stored bool is not read back; LoadData only checks whether the key is present.
            data.plants.Add(id, false);
        }
    }
}
