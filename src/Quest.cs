/// <summary>
/// A quest and how far the player is in it; progress indexes objectives.
/// </summary>
[System.Serializable]
public class Quest
{
    public string title;
    public int progress;
    public QuestObjective[] objectives;
}
