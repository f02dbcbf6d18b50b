/*
 * Drives two audio loops for a bird. The voice loop, started once by Sing, keeps replaying random
 * clips from whichever array Sing chose last. The flight loop replays wing clips while FlyAudio
 * keeps flying set. Each pass plays a clip and schedules the next pass in a new coroutine.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BirdSounds : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] hurtClips;
    [SerializeField]
    private AudioClip[] singClips;
    [SerializeField]
    private AudioClip[] flyClips;

    /// <summary>
    /// Sing swaps this array, and the running voice loop reads it again on each pass, so a cure
    /// switches to singing without a restart.
    /// </summary>
    AudioClip[] voiceClips;
    [SerializeField]
    private AudioSource speakAss;
    [SerializeField]
    private AudioSource flyAss;

    bool flying = false;
    bool running = false;
    Coroutine flyLoop;

    void SetClip(AudioClip[] clips, AudioSource asss)
    {
        int index = Random.Range(0, clips.Length);
        asss.clip = clips[index];
        asss.Play();

        StartCoroutine(StartClip(index, voiceClips));
    }

    IEnumerator StartClip(int index, AudioClip[] clips)
    {
        // Waiting twice the clip's length leaves a silence as long as the clip before the next
        // one.
        yield return new WaitForSeconds(clips[index].length * 2);
        SetClip(voiceClips, speakAss);
    }

    void SetFlyClip(AudioClip[] clips, AudioSource asss)
    {
        int index = Random.Range(0, clips.Length);
        asss.clip = clips[index];
        asss.Play();

        flyLoop = StartCoroutine(StartFlyClip(index, flyClips));
    }

    IEnumerator StartFlyClip(int index, AudioClip[] clips)
    {
        yield return new WaitForSeconds(clips[index].length);

        // Clearing flying ends the loop after the current clip instead of cutting it off.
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

    public void Sing(bool cured)
    {
        if(cured)
        {
            voiceClips = singClips;
        }
        else
        {
            voiceClips = hurtClips;
        }

        if(!running)
        {
            SetClip(voiceClips, speakAss);
            // Nothing clears running, so later calls only swap the clip array.
            running = true;
        }
    }
}
