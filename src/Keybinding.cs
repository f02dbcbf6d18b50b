/*
 * Snapshots the player input actions' binding overrides as JSON each time the object is enabled.
 * On disable, it puts that snapshot back unless SaveKeys or ResetBindings ran in between, so
 * rebinds that were never applied are thrown away. ResetBindings clears the overrides on both the
 * action asset and the controls object. It then deletes and re-saves the stored rebinds and
 * refreshes the control script.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using TMPro;

public class Keybinding : MonoBehaviour
{
    private InputActionAsset inputActions;
    /// <summary>
    /// Set false on every enable and true after a save or reset; while true, OnDisable leaves the
    /// current overrides in place.
    /// </summary>
    public bool applyingBinds;

    /// <summary>
    /// JSON snapshot of the overrides as they stood when the object was enabled.
    /// </summary>
    string notOverwrittenBinds;

    public void ResetBindings()
    {
        inputActions = MasterpieceSingletons.main.settingsManager.playerInput.actions;
        PlayerControlls controll = MasterpieceSingletons.main.settingsManager.controlls;

        foreach (InputActionMap map in inputActions.actionMaps)
        {
            map.RemoveAllBindingOverrides();
        }

        // Both the player input asset's maps and the PlayerControlls instance are cleared, so
        // neither keeps old overrides.
        controll.RemoveAllBindingOverrides();

        // Stored rebinds are deleted before SaveRebinds runs.
        MasterpieceSingletons.main.dataPersistanceManager.DeleteRebinds();
        MasterpieceSingletons.main.dataPersistanceManager.SaveRebinds();
        MasterpieceSingletons.main.settingsManager.RefreshControllScript();
        applyingBinds = true;
    }

    public void SaveKeys()
    {
        MasterpieceSingletons.main.dataPersistanceManager.SaveRebinds();
        MasterpieceSingletons.main.settingsManager.RefreshControllScript();
        applyingBinds = true;
    }

    private void OnDisable()
    {
        if (applyingBinds == false)
        {
            // A null or empty snapshot means nothing to restore, so a full reset runs instead.
            if (notOverwrittenBinds != "" && notOverwrittenBinds != null)
            {
                inputActions.LoadBindingOverridesFromJson(notOverwrittenBinds);
            }

            else
            {
                ResetBindings();
            }
        }

        else
        {
            return;
        }
    }

    private void OnEnable()
    {
        applyingBinds = false;
        inputActions = MasterpieceSingletons.main.settingsManager.playerInput.actions;
        // Taken again on every enable, so each visit to the panel starts from a fresh baseline.
        notOverwrittenBinds = inputActions.SaveBindingOverridesAsJson();
    }
}
