/*
 * Manages the crosshair and HUD options and keeps them in PlayerPrefs. Start and OnEnable both
 * check the "SavedMisc" flag. If it is set, the stored values are loaded. If not, defaults are
 * applied and written at once, so later runs take the load path. The Set* handlers copy one slider
 * or dropdown value into a field, apply it live to the crosshair, its preview image or the HUD,
 * and update the matching label. SaveMisc writes every field back. The arrays are matched by
 * index: sliders and texts 0–5 are red, green, blue, alpha, crosshair size and HUD size.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MiscellaneousSettings : MonoBehaviour
{
    [SerializeField] Image crosshair;    
    [SerializeField] Image crosshairShow;    
    [SerializeField] GameObject hud;    
    [SerializeField] TMP_Dropdown[] dropdowns;
    [SerializeField] Toggle[] toggles;
    [SerializeField] Slider[] sliders;
    [SerializeField] TMP_Text[] texts;

    /// <summary>
    /// Mirrors gameManager.autoCrosshair once SetcustomCrosshair has run.
    /// </summary>
    [SerializeField] bool autooCrosshair;
    [SerializeField] int crosshairIndex;
    /// <summary>
    /// The colour channels default to 1 each (opaque white); they are fed straight into Color.
    /// </summary>
    [SerializeField] float crs_red;
    [SerializeField] float crs_green;
    [SerializeField] float crs_blue;
    [SerializeField] float crs_alpha;
    [SerializeField] float crs_size;
    [SerializeField] float hud_size;

    /// <summary>
    /// Mirrors the "SavedMisc" PlayerPrefs flag.
    /// </summary>
    [SerializeField] bool saved;

    private void Start()
    {
        // GetInt returns 0 for a missing key, so the first run takes the default branch and writes
        // every key.
        if (PlayerPrefs.GetInt("SavedMisc") == 1)
        {
            saved = true;
            LoadMisc();
        }

        else
        {
            saved = false;
            DefaultMisc();
            SaveMisc();
        }
    }

    private void OnEnable()
    {
        // Repeated on every enable, so fields and controls return to the stored values each time
        // the panel opens.
        if(PlayerPrefs.GetInt("SavedMisc") == 1)
        {
            saved = true;
            LoadMisc();
        }
        
        else
        {
            saved=false;
            DefaultMisc();
            SaveMisc();
        }
    }

    public void SetcustomCrosshair(bool customCrosshair)
    {
        // The bool argument is stored unchanged and forwarded to the game manager.
        autooCrosshair = customCrosshair;
        MasterpieceSingletons.main.gameManager.autoCrosshair = autooCrosshair;
    }

    public void SetCrosshair(int crosshairIdx)
    {
        crosshairIndex = crosshairIdx;
        // The index is used directly into uIElements.crosshairs for both the live crosshair and
        // the preview.
        crosshair.sprite = MasterpieceSingletons.main.uIElements.crosshairs[crosshairIndex];
        crosshairShow.sprite = MasterpieceSingletons.main.uIElements.crosshairs[crosshairIndex];
    }

    public void SetCrosshairRed(Slider slider)
    {
        crs_red = slider.value;
        // The colour is rebuilt from all four fields, so changing one channel keeps the other
        // three.
        crosshair.color = new Color(crs_red,crs_green,crs_blue,crs_alpha);
        crosshairShow.color = crosshair.color;
        // "F2" shows two decimals, e.g. 0.5 becomes "0.50".
        texts[0].text = crs_red.ToString("F2");
    }

    public void SetCrosshairGreen(Slider slider)
    {
        crs_green = slider.value;
        crosshair.color = new Color(crs_red, crs_green, crs_blue,crs_alpha);
        crosshairShow.color = crosshair.color;
        texts[1].text = crs_green.ToString("F2");

    }

    public void SetCrosshairBlue(Slider slider)
    {
        crs_blue = slider.value;
        crosshair.color = new Color(crs_red, crs_green, crs_blue, crs_alpha);
        crosshairShow.color = crosshair.color;
        texts[2].text = crs_blue.ToString("F2");

    }

    public void SetCrosshairAlpha(Slider slider)
    {
        crs_alpha = slider.value;
        crosshair.color = new Color(crs_red, crs_green, crs_blue,crs_alpha);
        crosshairShow.color = crosshair.color;
        texts[3].text = crs_alpha.ToString("F2");
    }

    public void SetCrosshairSize(Slider slider)
    {
        crs_size = slider.value;
        // Scale is applied evenly on all three axes, and the preview copies it.
        crosshair.rectTransform.localScale = new Vector3(crs_size, crs_size,crs_size);
        crosshairShow.rectTransform.localScale = crosshair.rectTransform.localScale;
        texts[4].text = crs_size.ToString("F2");
    }

    public void SetHudSize(Slider slider)
    {
        hud_size = slider.value;
        hud.transform.localScale = new Vector3(hud_size, hud_size, hud_size);
        texts[5].text = hud_size.ToString("F2");
    }

    public void SaveMisc()
    {
        PlayerPrefs.SetInt("crosshairIndex", crosshairIndex);
        // PlayerPrefs has no bool type, so the flag is stored as 1 or 0.
        PlayerPrefs.SetInt("autooCrosshair", autooCrosshair ? 1 : 0);

        PlayerPrefs.SetFloat("crsRed", crs_red);
        PlayerPrefs.SetFloat("crsGreen", crs_green);
        PlayerPrefs.SetFloat("crsBlue", crs_blue);
        PlayerPrefs.SetFloat("crsAlpha", crs_alpha);
        PlayerPrefs.SetFloat("crsSize", crs_size);
        PlayerPrefs.SetFloat("hudSize", hud_size);

        saved = true;
        // The flag is written after all values, marking the set as complete.
        PlayerPrefs.SetInt("SavedMisc", saved ? 1:0);
    }

    public void LoadMisc()
    {
        // Only reached when the flag is 1, so the keys have already been written by SaveMisc.
        crosshairIndex = PlayerPrefs.GetInt("crosshairIndex");
        autooCrosshair = PlayerPrefs.GetInt("autooCrosshair") == 1;

        crs_red = PlayerPrefs.GetFloat("crsRed");
        crs_green = PlayerPrefs.GetFloat("crsGreen");
        crs_blue = PlayerPrefs.GetFloat("crsBlue");
        crs_alpha = PlayerPrefs.GetFloat("crsAlpha");
        crs_size = PlayerPrefs.GetFloat("crsSize");
        hud_size = PlayerPrefs.GetFloat("hudSize");

        UpdateMiscUI();

    }

    public void DefaultMisc()
    {
        crosshairIndex = 0;
        // Defaults: first crosshair, auto crosshair on, opaque white, unit crosshair and HUD
        // scale.
        autooCrosshair = true;
        crs_red = 1;
        crs_green = 1;
        crs_blue = 1;
        crs_alpha = 1;
        crs_size = 1;
        hud_size = 1;

        UpdateMiscUI();
    }

    /// <summary>
    /// Pushes the fields into the controls and labels only; the crosshair image itself changes only
    /// through the Set* handlers.
    /// </summary>
    void UpdateMiscUI()
    {
        toggles[0].isOn = autooCrosshair;
        dropdowns[0].value = crosshairIndex;
        sliders[0].value = crs_red;
        sliders[1].value = crs_green;
        sliders[2].value = crs_blue;
        sliders[3].value = crs_alpha;
        sliders[4].value = crs_size;
        sliders[5].value = hud_size;
        texts[0].text = crs_red.ToString("f2");
        texts[1].text = crs_green.ToString("f2");
        texts[2].text = crs_blue.ToString("f2");
        texts[3].text = crs_alpha.ToString("f2");
        texts[4].text = crs_size.ToString("f2");
        texts[5].text = hud_size.ToString("f2");
    }
}
