/// <summary>
/// Quest progress driven by a door: Door calls ProgressQuest each time it is used, with true when it
/// opens.
/// </summary>
public interface IQuestLogic
{
    void ProgressQuest(bool open);
}
