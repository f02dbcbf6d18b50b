/*
 * Adds one AudioSource per configured Sound to this object at wake, then plays or stops them by
 * name. Each lookup takes the first Sound whose name matches, so names should be unique. A name
 * with no match gives null from Array.Find.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach(Sound ss in sounds)
        {
            // Settings are copied only once here. Later edits to a Sound's volume or loop never
            // reach its source, but the Variants methods write pitch to both.
            ss.source = gameObject.AddComponent<AudioSource>();
            ss.source.clip = ss.clip;
            ss.source.volume = ss.volume;
            ss.source.pitch = ss.pitch;
            ss.source.loop = ss.loop;
            ss.source.playOnAwake = ss.playOnAwake;
            ss.source.outputAudioMixerGroup = ss.outputMixer;
            ss.source.spatialBlend = ss.spatialBlend;
            ss.source.rolloffMode = ss.rolloff;
            ss.source.maxDistance = ss.maxDist;
            // Every sound stays silent until it is asked for, whatever playOnAwake holds.
            ss.source.Stop();
        }

    }

    public void Play(string name)
    {
        Sound ss = Array.Find(sounds, sound => sound.name == name);
        ss.source.Play();
    }

    public void Stop(string name)
    {
        Sound ss = Array.Find(sounds, sound => sound.name == name);
        ss.source.Stop();
    }

    public void Play3D(string name, Vector3 pos)
    {
        Sound ss = Array.Find(sounds, sound => sound.name == name);
        // All sources sit on this one object, so placing one sound moves the object and every
        // other source with it.
        ss.source.transform.position = pos;
        ss.source.Play();

    }

    public void Play3DVariants(string name, Vector3 pos, float pitchh)
    {
        Sound ss = Array.Find(sounds, sound => sound.name == name);
        ss.source.transform.position = pos;
        ss.pitch = pitchh;
        ss.source.pitch = pitchh;
        ss.source.Play();

    }

    public void PlayVariants(string name, float pitchh)
    {
        Sound ss = Array.Find(sounds, sound => sound.name == name);
        ss.pitch = pitchh;
        ss.source.pitch = pitchh;
        ss.source.Play();
    }

}
