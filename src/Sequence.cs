/*
 * Plays a set list of notifications as one sequence the first time the player enters the trigger.
 * Its id is saved, so a loaded game deactivates the object instead of replaying it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sequence : MonoBehaviour, IDataPersistance
{
    bool started = false;
    [SerializeField] Notification[] nots;

    [ContextMenu("Generate guid for id")]
    void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    [SerializeField] string id;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && started == false)
        {
            LoadSequences();

            started = true;
        }
    }

    public void LoadSequences()
    {
        // newSequence is set before the notifications are queued, each with its own color, and
        // before the sequence starts.
        MasterpieceSingletons.main.gameManager.newSequence = true;

        for (int i = 0; i < nots.Length; i++)
        {
            MasterpieceSingletons.main.gameManager.Notification(nots[i], false, nots[i].color);
        }


        MasterpieceSingletons.main.gameManager.StartNotSequence(false, true);
    }

    public void LoadData(GameData data)
    {
        if (data.sequencesStarted.Contains(id))
        {
            this.gameObject.SetActive(false);
            started = true;
        }
    }

    public void SaveData(GameData data)
    {
        // The same remove-then-add as in Notifications keeps one copy of the id.
        if (started == true)
        {
            if (data.sequencesStarted.Contains(id))
            {
                data.sequencesStarted.Remove(id);
            }
            data.sequencesStarted.Add(id);
        }
    }
}
