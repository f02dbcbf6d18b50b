/*
 * Binds the look options panel (sensitivity match, axis inversion, X/Y sensitivity sliders) to
 * SettingsData. On enable it fills the controls from the manager's sd, and labels are formatted
 * from sd_dummy. Leaving the panel calls SaveSettingData(false), while Apply and Reset call
 * SaveSettingData(true). ResetDefault loads with arguments (true, 1), refreshes the controls from
 * sd, then applies.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LookSettings : MonoBehaviour
{
    [SerializeField] PlayerLook playerLook;

    public bool apply;

    [SerializeField] TextMeshProUGUI[] lookTexts;
    [SerializeField] Toggle matchSen;
    [SerializeField] Toggle inX;
    [SerializeField] Toggle inY;
    [SerializeField] Slider sliderX;
    [SerializeField] Slider sliderY;

    [SerializeField] GameObject goSliderY;
    [SerializeField] GameObject invertY;

    private void OnEnable()
    {
        // The controls are filled from sd before LoadSettingData(false, 0) runs.
        UpdateLookUI(MasterpieceSingletons.main.settingsManager.sd);
        MasterpieceSingletons.main.settingsManager.LoadSettingData(false, 0);
    }

    private void OnDisable()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(false);
    }

    public void ResetDefault()
    {
        MasterpieceSingletons.main.settingsManager.LoadSettingData(true, 1);
        UpdateLookUI(MasterpieceSingletons.main.settingsManager.sd);
        ApplySettingsLook();
    }

    public void UpdateLookUI(SettingsData sData)
    {
        matchSen.isOn = sData.matchSens;
        // When sensitivities are matched, the Y slider and invert-Y rows are hidden, because one
        // value drives both axes.
        goSliderY.SetActive(!matchSen.isOn);
        invertY.SetActive(!matchSen.isOn);
        inX.isOn = sData.invertX;
        // The Y toggle and slider are null-checked, so a layout without them still works.
        if (inY != null)
        { inY.isOn = sData.invertY; }
            
        sliderX.value = sData.mouseSensX;
        if (sliderY != null)
        { sliderY.value = sData.mouseSensY;}
           
    }

    public void UpdateSettingText()
    {
        SettingsData sData = MasterpieceSingletons.main.settingsManager.sd_dummy;

        // Matched mode shows a single number in lookTexts[0]. Otherwise two labels are written,
        // e.g. 170.4 and 90 become "X: 170" and "Y: 90", since "f0" drops decimals.
        if (matchSen != null && matchSen.isOn == true)
        {
            lookTexts[0].text = sData.mouseSensX.ToString("f0");
        }

        else if (lookTexts != null)
        {
            lookTexts[0].text = "X: "+ sData.mouseSensX.ToString("f0");
            lookTexts[1].text = "Y: "+sData.mouseSensY.ToString("f0");

        }
    }

    public void ApplySettingsLook()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(true);
    }


}
