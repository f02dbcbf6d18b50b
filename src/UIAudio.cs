/*
 * Plays one of a fixed set of interface clips, chosen by index, on the AudioSource that this
 * object finds once at wake.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] clips;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayUISound(int i)
    {
        if(audioSource != null)
        {
            audioSource.clip = clips[i];
            audioSource.Play();
        }
    }
}
