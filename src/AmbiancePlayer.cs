/*
 * Plays random ambient clips back to back without end. Each pass picks a clip, plays it, waits for
 * its length and then starts the next pass as a new coroutine.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AmbiancePlayer : MonoBehaviour
{
    [SerializeField]
    private AudioSource ass;
    [SerializeField]
    private AudioClip[] aClips;

    // Start is called before the first frame update
    void Start()
    {
        PlayAmbiance();
    }

    void PlayAmbiance()
    {
        StartCoroutine(SetAmbiance());
    }

    IEnumerator SetAmbiance()
    {
        // The upper bound is excluded, so any index is valid, and the same clip can come up twice
        // in a row.
        ass.clip = aClips[Random.Range(0, aClips.Length)];
        ass.Play();
        yield return new WaitForSeconds(ass.clip.length);
        PlayAmbiance();
    }
}
