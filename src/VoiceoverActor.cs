/*
 * Holds a name and voice clips, caching this object's AudioSource in Awake.
 */
using UnityEngine;

[System.Serializable]
public class VoiceoverActor : MonoBehaviour
{
    public string actor_name;
    public AudioClip[] voices;
    public AudioSource ass { get; private set; }

    private void Awake()
    {
        ass = GetComponent<AudioSource>();
    }
}
