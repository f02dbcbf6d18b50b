/*
 * Drives the video options panel. On enable it loads setting data and rebuilds the resolution
 * dropdown from the manager's resolution list, selecting sd_dummy's index. UpdateVideoUI copies a
 * SettingsData into fixed-index toggles, sliders, dropdowns and labels. It hides rows that depend
 * on a disabled feature by deactivating each control's parent object. Leaving the panel calls
 * SaveSettingData(false), while Apply and Reset call SaveSettingData(true).
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using TMPro;

public class VideoSettings : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI[] colorAdjustmentTexts;
    [SerializeField] TextMeshProUGUI[] texts;
    [SerializeField] Slider[] sliders;
    [SerializeField] Toggle[] toggles;
    [SerializeField] TMP_Dropdown[] dropdowns;

    private void OnEnable()
    {
        MasterpieceSingletons.main.settingsManager.LoadSettingData(false, 0);
        // The dropdown is built after LoadSettingData, so it reads the freshly loaded sd_dummy.
        ResolutionDropdown_Setup(MasterpieceSingletons.main.settingsManager.sd_dummy);
    }

    void ResolutionDropdown_Setup(SettingsData sd)
    {
        // Cleared first because AddOptions appends, so repeated enables would otherwise stack
        // duplicate entries.
        dropdowns[3].ClearOptions();
        MasterpieceSingletons.main.settingsManager.FindResolutions();
        dropdowns[3].AddOptions(MasterpieceSingletons.main.settingsManager.res_options);
        dropdowns[3].value = sd.resolutionI;
        // Updates the caption to the newly selected option.
        dropdowns[3].RefreshShownValue();
    }

    private void OnDisable()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(false);
    }

    public void ResetDefaults()
    {
        // Loads with arguments (true, 2), refreshes the controls from sd, then applies.
        MasterpieceSingletons.main.settingsManager.LoadSettingData(true, 2);
        UpdateVideoUI(MasterpieceSingletons.main.settingsManager.sd);
        ApplySettingsVideo();
    }

    public void UpdateVideoUI(SettingsData sd)
    {
        toggles[0].isOn = sd.shadowS;
        // With shadows off, the soft-shadow toggle, shadow dropdown and shadow-distance slider
        // rows are hidden.
        toggles[1].transform.parent.gameObject.SetActive(sd.shadowS);
        toggles[1].isOn = sd.softShadowS;
        toggles[2].isOn = sd.blooM;
        toggles[3].isOn = sd.blurMotioN;
        toggles[4].isOn = sd.pixelatioN;
        toggles[5].isOn = sd.ditherinG;
        toggles[6].isOn = sd.jitterinG;

        // Sliders 10 and 11 (pattern and threshold) are shown only while dithering is on.
        sliders[10].transform.parent.gameObject.SetActive(sd.ditherinG);
        sliders[11].transform.parent.gameObject.SetActive(sd.ditherinG);
        sliders[10].value = sd.patternIndex;
        sliders[11].value = sd.ditherThreshold;
         
        // Sliders 8, 9 and 12 (height, colour precision and width) are shown only while pixelation
        // is on.
        sliders[9].transform.parent.gameObject.SetActive(sd.pixelatioN);                                      
        sliders[8].transform.parent.gameObject.SetActive(sd.pixelatioN);
        sliders[12].transform.parent.gameObject.SetActive(sd.pixelatioN);
        sliders[8].value = sd.pixelationAmounTH;
        sliders[9].value = sd.colorPrecisioN;
        sliders[12].value = sd.pixelationAmounTW;

        dropdowns[0].value = sd.qualityIn;
        dropdowns[1].transform.parent.gameObject.SetActive(sd.shadowS);
        dropdowns[1].value = sd.shadowIn;
        dropdowns[2].value = sd.displayM;
        dropdowns[4].value = sd.vsyncI;
        dropdowns[5].value = sd.pixelAspectIndex;

        sliders[0].transform.parent.gameObject.SetActive(sd.shadowS);

        sliders[0].value = sd.shadowD;
        sliders[1].value = sd.brightnesS;
        sliders[2].value = sd.huE;
        sliders[3].value = sd.contrasT;
        sliders[4].value = sd.saturatioN;
        sliders[5].value = sd.colorFilterRed; 
        sliders[6].value = sd.colorFilterGreen; 
        sliders[7].value = sd.colorFilterBlue; 
        sliders[13].value = sd.vertexReS;

        colorAdjustmentTexts[0].text = sd.colorFilterRed.ToString("f2");
        colorAdjustmentTexts[1].text = sd.colorFilterGreen.ToString("f2");
        colorAdjustmentTexts[2].text = sd.colorFilterBlue.ToString("f2");
        // Label order here is 3 saturation, 4 hue, 5 contrast. These three are unformatted, e.g. 7
        // shows as "7", while brightness uses two decimals.
        colorAdjustmentTexts[3].text=sd.saturatioN.ToString();
        colorAdjustmentTexts[5].text=sd.contrasT.ToString();
        colorAdjustmentTexts[4].text=sd.huE.ToString();
        colorAdjustmentTexts[6].text=sd.brightnesS.ToString("f2");
        // Labels 0–5 show pixel height, colour precision, pattern, threshold, pixel width and
        // vertex resolution.
        texts[0].text = sd.pixelationAmounTH.ToString();
        texts[1].text = sd.colorPrecisioN.ToString();
        texts[2].text = sd.patternIndex.ToString();
        texts[3].text = sd.ditherThreshold.ToString("f2");
        texts[4].text = sd.pixelationAmounTW.ToString();
        texts[5].text = sd.vertexReS.ToString();
    }

    public void ApplySettingsVideo()
    {
        MasterpieceSingletons.main.settingsManager.SaveSettingData(true);
    }
}
