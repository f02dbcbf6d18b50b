/*
 * Shows a two-button prompt. ActivateMenu turns the popup on, sets its message and rewires both
 * buttons, so each button runs the action the caller passed and then hides the popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConfirmationPopupMenu : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] TextMeshProUGUI displayText;
    [SerializeField] Button confirmButton;
    [SerializeField] Button cancelButton;

    public void ActivateMenu(string displayText, UnityAction confirmAction, UnityAction cancelAction)
    {
        this.gameObject.SetActive(true);

        this.displayText.text = displayText;

        // Clearing first means a reused popup never also runs the actions from an earlier prompt.
        confirmButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();

        confirmButton.onClick.AddListener(delegate
        {
            confirmAction();
            this.gameObject.SetActive(false);
        });

        cancelButton.onClick.AddListener(delegate
        {
            cancelAction();
            this.gameObject.SetActive(false);
        });
    }
}
