/*
 * Fills a save-slot button from a GameData and reports clicks to the SaveSlotsMenu above it in the
 * hierarchy, passing the slot itself so the menu can read its profile id and scene. Until SetData
 * runs, profileId holds the inspector value and sceneName is null.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of the save-slot screen. Quick-Save and Auto-Save show their names; every slot shows
/// its date and screenshot.
/// </summary>
public class SaveSlot : MonoBehaviour
{
    [SerializeField] private string profileId;
    [SerializeField] private TextMeshProUGUI profileIdText;
    [SerializeField] private TextMeshProUGUI dateText;
    [SerializeField] private Image screenshot;
    [SerializeField] private Button saveSlotButton;

    public string sceneName { get; private set; }

    private void Awake()
    {
        saveSlotButton.onClick.AddListener(() => GetComponentInParent<SaveSlotsMenu>().SettingProfileId(this));
    }

    public void SetData(GameData data)
    {
        profileId = data.id;
        sceneName = data.scene_name;
        profileIdText.text = data.show_id ? data.id : "";
        // lastUpdated holds a DateTime.ToBinary value, shown as day.month.year with a 24-hour
        // time.
        dateText.text = DateTime.FromBinary(data.lastUpdated).ToString("dd.MM.yyyy HH:mm");
        screenshot.sprite = MasterpieceSingletons.main.dataPersistanceManager.LoadSaveSlotImage(profileId);
    }

    public string GetProfileId()
    {
        return profileId;
    }

    public void SetInteractable(bool interactable)
    {
        saveSlotButton.interactable = interactable;
    }
}
