/*
 * Shows a notification once, the first time the player enters the trigger, and saves its id so a
 * loaded game won't show it again. A guide notification puts the current binding of an input
 * action into its text and waits for that action. Performing the action advances to the next side
 * quote and unsubscribes, while other notifications just start the sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Notifications : MonoBehaviour, IDataPersistance
{
    [TextArea(2, 5)]
    [SerializeField] string text;
    [TextArea(2, 5)]
    [SerializeField] string text2;
    public Notification not;
    [SerializeField] InputActionReference action;
    public bool isGuide = false;
    public bool hit = false;

    [ContextMenu("Generate guid for id")]
    void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    [SerializeField] string id;


    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && hit == false)
        {
            Notificate();
            hit = true;
        }
    }

    void GetFullText()
    {
        // A guide with a non-empty text2 gets text, then the binding in yellow bold quotes, then
        // text2; otherwise only text is used. The binding index comes from the settings manager's
        // control scheme.
        if (isGuide == true && text2 != null && text2 != "")
            not.text = (text + " <color=yellow><b>\"" + action.action.GetBindingDisplayString((int)MasterpieceSingletons.main.settingsManager.CheckControllScheme())) + "\"</b></color=yellow> " + text2;
        else
            not.text = text;
    }

    public virtual void Notificate()
    {
        // Runs before Notification so the text is filled in when the notification is handed over.
        GetFullText();

        MasterpieceSingletons.main.gameManager.Notification(not, isGuide);

        if (isGuide == true)
        {
            MasterpieceSingletons.main.gameManager.StartNotSequence(true, true);

            if (action != null)
            {
                action.ToInputAction().Enable();
                action.ToInputAction().performed += OnGuideActionPerformed;
            }
        }
        else
        {
            MasterpieceSingletons.main.gameManager.StartNotSequence(false, true);
        }
    }

    void OnGuideActionPerformed(InputAction.CallbackContext x)
    {
        PerformGuideAction();
    }

    public void PerformGuideAction()
    {
        MasterpieceSingletons.main.gameManager.NextSideQuote();
        action.ToInputAction().performed -= OnGuideActionPerformed;
        action.ToInputAction().Disable();

    }

    /// <summary>
    /// Removing a handler that was never added does nothing, so this also works when no guide ran.
    /// </summary>
    private void OnDisable()
    {
        if (action != null)
        {
            action.ToInputAction().performed -= OnGuideActionPerformed;
            action.ToInputAction().Disable();
        }
    }

    public void LoadData(GameData data)
    {
        if (data.notificationsPassed.Contains(id))
        {
            hit = true;
        }
    }

    public void SaveData(GameData data)
    {
        if (hit == true)
        {
            // Removing before adding keeps the id listed once, however many times the game is
            // saved.
            if (data.notificationsPassed.Contains(id))
            {
                data.notificationsPassed.Remove(id);
            }
            data.notificationsPassed.Add(id);
        }
    }
}
