using UnityEngine;

/// <summary>
/// Moves its quest one step on when the door it is linked to opens.
/// </summary>
public class QuestStepOnOpen : MonoBehaviour, IQuestLogic
{
    [SerializeField] private string questName;

    public void ProgressQuest(bool open)
    {
        if (open)
            MasterpieceSingletons.main.gameManager.QuestNextStep(questName);
    }
}
