/*
 * Plays voice lines through actors that are found by tag at start and keyed by name. StartDabing
 * cuts off any line still playing and sets the actor's pitch and clip. A coroutine then waits the
 * clip's length before StopDabing stops the sound and restores the pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterVoiceover : MonoBehaviour
{
    AudioSource selectedAs;

    [HideInInspector]
    public int pitchMultiplier = 1;

    Dictionary<string, VoiceoverActor> actorsAvailable;

    bool playing;

    float defaultPitch;
    void Start()
    {
        SetupVoiceoverDatabase();
    }

    public void StartDabing(string actorName, int voiceLine_index = 1, bool randomVoiceLine = false, int randomLine_min = 0, int randomLine_max = 2, bool randomPitch = false, float pitchh = 1.0f)
    {
        VoiceoverActor v = actorsAvailable[actorName];
        // Stopping first restores the previous pitch, so defaultPitch below reads the unscaled
        // value.
        if (playing)
        {
            StopDabing();
        }
        selectedAs = v.ass;
        // The pitch is saved before scaling and restored when the line finishes or is cut short.
        defaultPitch = selectedAs.pitch;
        selectedAs.pitch = pitchMultiplier*selectedAs.pitch;

        if (randomPitch)
        {
            selectedAs.pitch = pitchh;
        }

        if (randomVoiceLine) 
        {
            selectedAs.clip = v.voices[UnityEngine.Random.Range(randomLine_min, randomLine_max)];
        }
        else
        {
            selectedAs.clip = v.voices[voiceLine_index];
        }

        StartCoroutine(DabingRoutine());
        playing = true;
    }

    IEnumerator DabingRoutine()
    {
        selectedAs.Play();
        yield return new WaitForSeconds(selectedAs.clip.length);
        StopDabing();
    }

    void StopDabing()
    {
        selectedAs.Stop();
        selectedAs.pitch = defaultPitch;
        // This also ends DabingRoutine, so the wait of a cut-off line cannot stop the line that
        // replaced it.
        StopAllCoroutines();
        playing = false;
    }

    void SetupVoiceoverDatabase()
    {
        actorsAvailable = new Dictionary<string, VoiceoverActor>();
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("Voiceover"))
        {
            VoiceoverActor v = o.GetComponent<VoiceoverActor>();
            // Every tagged object needs a VoiceoverActor, and a repeated actor_name makes Add
            // throw.
            actorsAvailable.Add(v.actor_name, v);
        }
    }
}
