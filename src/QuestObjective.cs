/// <summary>
/// One step of a quest. In its own scene it gets a world pointer; elsewhere its description is
/// shown for show_time seconds.
/// </summary>
[System.Serializable]
public class QuestObjective
{
    public string sceneName;
    public string description;
    public float show_time;
}
