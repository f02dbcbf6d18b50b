using TMPro;
using UnityEngine;

/// <summary>
/// World marker of a quest's current objective, showing the quest title and what to do.
/// </summary>
public class QuestPointer : MonoBehaviour
{
    [SerializeField] private TextMeshPro titleText;
    [SerializeField] private TextMeshPro objectiveText;

    public void Initialize(QuestObjective objective, string title)
    {
        gameObject.SetActive(true);
        titleText.text = title;
        objectiveText.text = objective.description;
    }
}
