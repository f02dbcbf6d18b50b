/*
 * Breaks an object once when a spell hits it. Breaking hides the intact objects, turns off the
 * contact collider, and spawns a named particle and a 3D sound at the object. The broken state is
 * saved as the object's id in a list of broken objects. Loading replays the same break, so the
 * object comes back already broken, with its effects.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class Breakable : MonoBehaviour, IMagical, IDataPersistance
{
    [SerializeField] private ParticleSystem hintPart;
    [SerializeField] private GameObject break_objs;
    [SerializeField] private Collider contact_collider;
    [SerializeField] private string break_particle;
    [SerializeField] private string break_sound;
    [SerializeField] private int min_sound_variant;
    [SerializeField] private int max_sound_variant;
    private bool broken;

    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }

    public void Witching()
    {
        if (!broken)
        {
            ObjectBreak();
            broken = true;
        }
    }

    private void ObjectBreak()
    {
        string sound_variant = "";
        // With max_sound_variant zero no suffix is added. Otherwise an inclusive number is
        // appended: min 1 and max 3 gives break_sound plus 1, 2 or 3, because the integer Range
        // excludes its upper bound.
        if (max_sound_variant != 0)
        {
            sound_variant = Random.Range(min_sound_variant, max_sound_variant + 1).ToString(); 
        }

        break_objs.SetActive(false);
        contact_collider.enabled = false;
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle(break_particle, transform.position, new RaycastHit(), false);
        MasterpieceSingletons.main.audioManager.Play3D(break_sound + sound_variant, transform.position);
        Debug.Log(break_sound + sound_variant);
    }

    //----------save---------

    public void LoadData(GameData data)
    {
        if (data.broken_objects.Contains(id))
        {
            ObjectBreak();
            broken = true;
        }
    }

    public void SaveData(GameData data)
    {
        if (broken)
        {
            // Removing any earlier entry before adding keeps the id listed once, however often
            // saving runs.
            if (data.broken_objects.Contains(id))
            {
                data.broken_objects.Remove(id);
            }

            data.broken_objects.Add(id);
        }
    }
}
