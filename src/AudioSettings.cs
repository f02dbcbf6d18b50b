using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Audio settings panel. Sliders and texts 0–2 are master, effects and music volume.
/// </summary>
public class AudioSettings : MonoBehaviour
{
    [SerializeField] Slider[] sliders;
    [SerializeField] TextMeshProUGUI[] texts;

    private void OnEnable()
    {
        MasterpieceSingletons.main.settingsManager.LoadSettingData(false, 0);
    }

    private void OnDisable()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(false);
    }

    public void ResetDefaults()
    {
        MasterpieceSingletons.main.settingsManager.LoadSettingData(true, 3);
        UpdateAudioUI(MasterpieceSingletons.main.settingsManager.sd);
        ApplySettingsAudio();
    }

    /// <summary>
    /// Volumes are shown in percent, so 0.5 shows as "50".
    /// </summary>
    public void UpdateAudioUI(SettingsData sd)
    {
        sliders[0].value = sd.masterV;
        sliders[1].value = sd.sfxV;
        sliders[2].value = sd.musicV;
        texts[0].text = (sd.masterV * 100).ToString("f0");
        texts[1].text = (sd.sfxV * 100).ToString("f0");
        texts[2].text = (sd.musicV * 100).ToString("f0");
    }

    public void ApplySettingsAudio()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(true);
    }
}
