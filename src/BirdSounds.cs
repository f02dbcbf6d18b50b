using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a voice loop and a flight loop on two separate sources.
/// </summary>
public class BirdSounds : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] hurtClips;
    [SerializeField]
    private AudioClip[] singClips;
    [SerializeField]
    private AudioClip[] flyClips;

    /// <summary>
    /// The current voice pool, swapped by Sing. The running loop reads it on each pick, so a swap
    /// takes effect at the next clip.
    /// </summary>
    AudioClip[] ass;
    [SerializeField]
    private AudioSource speakAss;
    [SerializeField]
    private AudioSource flyAss;

    bool flying = false;
    bool running = false;
    Coroutine flyLoop;

    void SetClip(AudioClip[] ac, AudioSource asss)
    {
        int index = Random.Range(0, ac.Length);
        asss.clip = ac[index];
        asss.Play();

        // Each voice clip is followed by a pause as long as the clip, because the wait below is
        // twice its length.
        StartCoroutine(StartClip(index, ass));
    }

    IEnumerator StartClip(int index, AudioClip[] acc)
    {
        yield return new WaitForSeconds(acc[index].length * 2);
        SetClip(ass, speakAss);
    }

    void SetFlyClip(AudioClip[] ac, AudioSource asss)
    {
        int index = Random.Range(0, ac.Length);
        asss.clip = ac[index];
        asss.Play();

        flyLoop = StartCoroutine(StartFlyClip(index, flyClips));
    }

    IEnumerator StartFlyClip(int index, AudioClip[] acc)
    {
        // Once flying is false, the flight loop ends after the current clip.
        yield return new WaitForSeconds(acc[index].length);

        if(flying)
        {
            SetFlyClip(flyClips, flyAss);
        }
        else
        {
            yield break;
        }
    }

    public void FlyAudio(bool fly)
    {
        flying = fly;

        if(fly)
        {
            // A loop still waiting on its clip gives way, so only one flight loop runs.
            if (flyLoop != null) StopCoroutine(flyLoop);
            SetFlyClip(flyClips, flyAss);
        }
    }

    /// <summary>
    /// The voice loop starts on the first call only, because running is never reset. Later calls
    /// just change the pool.
    /// </summary>
    public void Sing(bool cured)
    {
        if(cured)
        {
            ass = singClips;
        }
        else
        {
            ass = hurtClips;
        }

        if(!running)
        {
            SetClip(ass, speakAss);
            running = true;
        }
    }
}
