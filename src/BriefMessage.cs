using UnityEngine;

/// <summary>
/// One-time area message. The id recorded in the save keeps it from being shown again after a
/// reload.
/// </summary>
public class BriefMessage : MonoBehaviour, IDataPersistance
{
    [TextArea(10, 25)]
    [SerializeField]
    private string text;
    [SerializeField]
    private float time;

    [SerializeField]
    private bool secretArea;

    /// <summary>
    /// Set once, either on first trigger or on load, so the message and the secret count apply only
    /// once.
    /// </summary>
    private bool hit = false;

    [SerializeField]
    private string id; // Each notification needs an ID to keep track of if it has been shown or not.

    /// <summary>
    /// Each placed instance needs its own id. If two share an id, saving one also hides the other.
    /// </summary>
    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();  // Creates id for the game saver
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !hit)
        {
            MasterpieceSingletons.main.gameManager.BriefNotification(text, time);

            if(secretArea)
            {
                // This only counts the secret. It is not saved here.
                MasterpieceSingletons.main.gameManager.secretsFound++;
            }
            hit = true;
        }
    }

    /// <summary>
    /// Deactivating also stops the trigger. The hit flag keeps SaveData writing the id back.
    /// </summary>
    public void LoadData(GameData data)
    {
        // Checks if the player has hit this notification before. If they have, it gets deactivated and marked as hit
        if (data.notificationsPassed.Contains(id))
        {
            this.transform.gameObject.SetActive(false);
            hit = true;
        }
    }

    public void SaveData(GameData data)
    {
        // Checks if the player has hit it
        if (hit)
        {
            // If this notification already has a value stored in the hashset, it gets removed.
            if (data.notificationsPassed.Contains(id))
            {
                // Removing first is redundant for a HashSet-style collection, since Add ignores
                // duplicates.
                data.notificationsPassed.Remove(id);
            }
            // Saves that the player has hit this notification
            data.notificationsPassed.Add(id);
        }
    }
}
