/*
 * Picks the volume profile by current scene index, so profiles needs an entry per scene index.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class PostProcessingGraphics : MonoBehaviour
{
    [SerializeField]
    private Volume volume;
    [SerializeField]
    private VolumeProfile[] profiles;
    void Start()
    {
        volume.profile = profiles[MasterpieceSingletons.main.gameManager.currentScene];
    }
}
