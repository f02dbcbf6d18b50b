/*
 * Switches music while the player is inside this trigger. Entering asks for musicName and leaving
 * asks for outMusicName, each with the music manager's default fade, which falls back to a set
 * entry for unknown names.
 */
using UnityEngine;

public class MusicChangeTrigger : MonoBehaviour
{
    [SerializeField]
    private string musicName;
    [SerializeField]
    private string outMusicName;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.musicManager.SetMusic(musicName);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.musicManager.SetMusic(outMusicName);
        }
    }
}
