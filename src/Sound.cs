/*
 * Settings for one named sound. AudioManager copies them onto its own AudioSource at wake. The
 * Range attributes only limit the inspector sliders, not values set from code.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{

    public string name;

    public AudioClip clip;

    public AudioMixerGroup outputMixer;

    [Range(0f, 1f)]
    public float volume;
    [Range(0.1f, 3f)]
    public float pitch;

    public bool loop;
    [HideInInspector]
    public bool playOnAwake;

    [Header("3D sound")]
    [Range(0f, 1f)]
    public float spatialBlend;
    public AudioRolloffMode rolloff;
    public float maxDist;

    [HideInInspector]
    public AudioSource source;

}
