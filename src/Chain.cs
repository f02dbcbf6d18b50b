/*
 * A chain that a spell breaks once. Breaking plays a break sound and particle, then hides the
 * chain half a second later so the effects start first. The broken state is saved by id in a list
 * that LoadData checks.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;


public class Chain : MonoBehaviour, IMagical, IDataPersistance
{
    [SerializeField] private string destroy_sound;

    private bool destroyed;
    [SerializeField] private ParticleSystem hintPart;

    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    public void Witching()
    {
        if (!destroyed)
        {
            Break();
            destroyed = true;
        }
    }

    void Break()
    {
        MasterpieceSingletons.main.audioManager.Play3D("chain_break", transform.position);
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("long_chain_part", transform.position, new RaycastHit(), false);
        // Invoke finds the method by its name string, so renaming SwitchOffObject would stop the
        // chain from hiding.
        Invoke("SwitchOffObject", 0.5f);
    }

    void SwitchOffObject()
    {
        gameObject.SetActive(false);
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
        // A chain saved broken is hidden at once, without the break's sound and particles.
        if (data.instabreak_onjects.Contains(id))
        {
            destroyed = true;
            SwitchOffObject();
        }
    }

    public void SaveData(GameData data)
    {
        if (destroyed)
        {
            // Removing first keeps the id in the list only once across repeated saves.
            if (data.instabreak_onjects.Contains(id))
            {
                data.instabreak_onjects.Remove(id);
            }

            data.instabreak_onjects.Add(id);
        }
    }
}
