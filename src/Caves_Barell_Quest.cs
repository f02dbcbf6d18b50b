/*
 * Finishes a cave quest step once two different barrels have left this trigger volume. It then
 * shows the second Charon sequence, unlocks Charon's travel map, and advances two quest objectives
 * five seconds apart. The id keys a save entry in sequencesStarted, so a finished quest stays done
 * across loads and its object is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Caves_Barell_Quest : MonoBehaviour, IDataPersistance
{
    /// <summary>
    /// Counts down once per distinct barrel: the first makes it 1, the second makes it 0, which
    /// meets barrelCount &lt; 1 and finishes the quest.
    /// </summary>
    int barrelCount = 2;
    [SerializeField] string questName;
    [SerializeField] int objectiveIndex;

    bool done;
    List<Cave_hades_barrels> barrelsOut = new List<Cave_hades_barrels>();

    [SerializeField] GameObject sequence_charon2;
    [SerializeField] Charon charon;

    [SerializeField] string id;
    /// <summary>
    /// Editor menu command. Changing id after saves exist breaks the match with their stored entry,
    /// so the quest would run again for those saves.
    /// </summary>
    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void OnTriggerExit(Collider other)
    {
        Cave_hades_barrels barrel = other.GetComponent<Cave_hades_barrels>();
        if (barrel != null)
        {
            // Each barrel counts once, however often it leaves.
            if(!done && !barrelsOut.Contains(barrel))
            {
                barrelsOut.Add(barrel);
                barrelCount--;
                if(barrelCount < 1)
                {
                    sequence_charon2.SetActive(true);
                    charon.openableMap = true;
                    StartCoroutine(FinishQuest());
                    done = true;
                }
                print(barrelCount);
            }
        }
    }

    public void LoadData(GameData data)
    {
        if (data.sequencesStarted.Contains(id))
        {
            gameObject.transform.gameObject.SetActive(false);
            done = true;
            charon.openableMap = true;
            return;
        }
        else
        {
            charon.openableMap = false;
            return;
        }
    }

    public void SaveData(GameData data)
    {
        if (done)
        {
            // Removing first keeps the id in the list at most once, however often the game saves.
            if (data.sequencesStarted.Contains(id))
            {
                data.sequencesStarted.Remove(id);
            }
            data.sequencesStarted.Add(id);
        }
    }

    IEnumerator FinishQuest()
    {
        MasterpieceSingletons.main.gameManager.QuestNextStep(questName, objectiveIndex, true);
        yield return new WaitForSeconds(5);
        MasterpieceSingletons.main.gameManager.QuestNextStep("Escape the Underworld", 12, true);
    }
}
