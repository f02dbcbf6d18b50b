using UnityEngine;

/// <summary>
/// One line shown in the notification tab. A dubbed one also plays its actor's voice line.
/// </summary>
[System.Serializable]
public class Notification
{
    [TextArea(2, 5)]
    public string text;
    public Color color;
    public bool importance;

    [Header("Voiceover")]
    public bool dabbed;
    public string actor_name;
    public int voiceLineIndex;
    public bool randomVoiceLine;
    public int randomVoiceLine_min;
    public int randomVoiceLine_max;
    public bool randomPitch;
    public float randomPitch_min;
    public float randomPitch_max;
}
