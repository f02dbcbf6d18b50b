/*
 * Applies, stores and persists the game's settings and rebuilds input controls after rebinding.
 * Start loads saved data into sd, assigns it to sd_dummy and replays every value through the
 * setters. The setters change the audio mixer, quality settings, URP asset, volume profile, render
 * features and PSX materials, record the value in sd_dummy and refresh the look, audio or video
 * panel. UI edits go through the same setters, and SaveSettingData(true) moves sd_dummy into sd
 * and saves it. RefreshControllScript replaces the PlayerControlls instance, loads rebinds and
 * passes it to every IInputBinds component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using static PlayerControlls;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using TMPro;

public class SettingsManager : MonoBehaviour
{
    //general settings
    public SettingsData sd;
    /// <summary>
    /// sd_dummy is the working settings object every setter writes into; sd_default supplies the
    /// values for per-section resets.
    /// </summary>
    public SettingsData sd_dummy;
    public SettingsData sd_default;
    public PlayerInput playerInput;
    public PlayerControlls controlls;
    /// <summary>
    /// Taken from the player manager in Start; null until then.
    /// </summary>
    PlayerLook playerLook;

    //audio
    const string mixerMaster = "MasterVolume";
    const string mixerMusic = "MusicVolume";
    const string mixerSFX = "SFXVolume";
    /// <summary>
    /// Mixer whose exposed parameters, named by the three constants above, the volume setters write
    /// in decibels.
    /// </summary>
    [SerializeField] AudioMixer mixer;

    //video
    Material[] psx_materials;
    [SerializeField] Volume gVolume;
    /// <summary>
    /// Order matters: index 0 is toggled by SetPixelation and index 1 by SetDithering.
    /// </summary>
    [SerializeField] ScriptableRendererFeature[] renderFeatures;
    [SerializeField] UniversalRenderPipelineAsset urp_asset;
    /// <summary>
    /// Cached from Screen.resolutions by FindResolutions; null until the first call.
    /// </summary>
    Resolution[] resolutions;
    /// <summary>
    /// invertResolutionArray and res_options are filled in the same loop, so index i of one labels
    /// index i of the other.
    /// </summary>
    List<Resolution> invertResolutionArray;
    public List<string> res_options;

    //ui
    [SerializeField] LookSettings lookSettings;
    [SerializeField] AudioSettings audioSettings;
    [SerializeField] VideoSettings videoSettings;


    #region Main
    /// <summary>
    /// Fallbacks for references not set in the Inspector; OnEnable repeats them.
    /// </summary>
    void Awake()
    {
        if (playerInput == null)
            playerInput = GetComponent<PlayerInput>();

        if (controlls == null)
            controlls = new PlayerControlls();

        if (sd_default == null)
            sd_default = new SettingsData();
    }

    void Start()
    {

        // Loads every Material under Resources/PSX_materials and the player look before the data
        // is applied, since the jitter, vertex and look setters use them.
        psx_materials = Resources.LoadAll("PSX_materials", typeof(Material)).Cast<Material>().ToArray();

        playerLook = MasterpieceSingletons.main.playerManager.playerLook;

        LoadSettingData(false);
    }

    //starr to switch action map
    public void SetActionMap(string map)
    {
        playerInput.SwitchCurrentActionMap(map);
    }

    /// <summary>
    /// Picks the value for the active control scheme by exact name; any other scheme, or none, gets
    /// default_value.
    /// </summary>
    public float CheckControllScheme(float gamepad_value, float keyboardmouse_value, float default_value = 0)
    {
        if (playerInput.currentControlScheme == "Gamepad")
        {
            return gamepad_value;
        }
        else if (playerInput.currentControlScheme == "KeyboardMouse")
        {
            return keyboardmouse_value;
        }

        return default_value;
    }

    /// <summary>
    /// The active scheme as a binding index: 1 for the gamepad, 0 otherwise.
    /// </summary>
    public float CheckControllScheme()
    {
        return CheckControllScheme(1, 0);
    }

    //debug
    void ShowRes()
    {
        // Debug helper: logs every resolution with its index, one line each.
        Resolution[] res = UnityEngine.Screen.resolutions;
        for (int i = 0; i < res.Length; i++)
        {
            Debug.Log(i.ToString() + " : " + res[i].width.ToString() + " x " + res[i].height.ToString());
        }
    }

    void ShowOpt()
    {
        for (int i = 0; i < res_options.Count; i++)
        {
            Debug.Log(i.ToString() + " : " + res_options[i].ToString());
        }
    }
    #endregion

    #region Controller

    public void RefreshControllScript()
    {
        // Disable the old instance before replacing it so its actions stop firing into handlers
        // that were bound to it, and dispose of it so its asset is not left behind.
        controlls.Disable();
        controlls.Dispose();
        controlls = new PlayerControlls();
        // The new instance stays disabled while the saved rebinds are loaded into it, and is
        // enabled only afterwards.
        controlls.Disable();

        MasterpieceSingletons.main.dataPersistanceManager.LoadRebinds(playerInput.actions, controlls);
        controlls.Enable();

        // Handlers from IInputBinds components were added to the old instance, so every one is
        // bound again to the new instance.
        RefreshAllInterfaceCallbacks();
    }

    private void RefreshAllInterfaceCallbacks()
    {
        var monoBehaviours = FindAllInputBindings();

        foreach (var m in monoBehaviours)
        {
            m.RefreshBinds(controlls);
        }
    }

    private List<IInputBinds> FindAllInputBindings()
    {
        // The true argument includes components on inactive objects, so they are rebound too;
        // OfType keeps only IInputBinds implementers.
        var monoBehaviours = FindObjectsOfType<MonoBehaviour>(true).OfType<IInputBinds>();
        return new List<IInputBinds>(monoBehaviours);
    }

    #endregion

    /// <summary>
    /// Same fallbacks as Awake; each acts only when its field is still null.
    /// </summary>
    private void OnEnable()
    {
        if (playerInput == null)
            playerInput = GetComponent<PlayerInput>();

        if (controlls == null)
            controlls = new PlayerControlls();

        if (sd_default == null)
            sd_default = new SettingsData();

    }

    private void OnDisable()
    {
        controlls.Disable();
    }

    #region General Settings

    /// <summary>
    /// If its set to true it resets the settings to default, the 'settingToResetIndex' is a indicator, which of the settings should be set to default, if 0 then all of them are reset
    /// </summary>
    /// <param name="resetDefault"></param>
    /// <param name="settingToResetIndex"></param>
    public void LoadSettingData(bool resetDefault, int settingToResetIndex = 0)
    {
        //if the load button gets pressed, you dont need load, you need default data
        if(resetDefault)
        {
            // Index 0 replaces sd wholesale with defaults from the persistence manager; 1 to 3
            // reset one section of sd in place.
            if (settingToResetIndex == 0)
            {
                sd = MasterpieceSingletons.main.dataPersistanceManager.ResetDefaultSettings();
            }
            else
            {
                ResetDefaultSettingsData(settingToResetIndex);
            }
        }
        else
        {
            // Without a reset, the saved settings replace sd.
            sd = MasterpieceSingletons.main.dataPersistanceManager.LoadSettings();
        }
        
        // sd_dummy must be assigned before the reload, because every setter it calls reads and
        // writes sd_dummy.
        PrepareSettingsDummy();
        ReloadAllEffectsWith_SettingsData_Value();

    }

    //its used in ui. if 'apply' is false then special sd_dummy is loaded. And if its true defernce dat is saved
    //but visuals only update when this method is called, and if 'apply' is true then you cant change anything
    public void SaveSettingData(bool apply)
    {
        // Applying assigns the edited sd_dummy to sd and saves it; without apply, the current sd
        // values are pushed through the setters again.
        if (apply)
        {
            sd = sd_dummy;
            MasterpieceSingletons.main.dataPersistanceManager.SaveSettings(sd);
        }
        else
        {
            ReloadAllEffectsWith_SettingsData_Value();
        }
    }

    public void PrepareSettingsDummy() //from now on you can change values
    {
        // From here the setters and UI edit sd_dummy; sd changes only on apply or load.
        sd_dummy = sd;
    }

    private void ResetDefaultSettingsData(int index)
    {

        // 1 resets look, 2 video, 3 audio; any other index returns without change, after which
        // LoadSettingData still reapplies sd.
        switch (index)
        {
            default:
                return;

            case 1:
                sd.matchSens = sd_default.matchSens;
                sd.invertX = sd_default.invertX;
                sd.invertY = sd_default.invertY;
                sd.mouseSensX = sd_default.mouseSensX;
                sd.mouseSensY = sd_default.mouseSensY;
                break;


            case 2:
                sd.qualityIn = sd_default.qualityIn;
                sd.shadowIn = sd_default.shadowIn;

                sd.displayM = sd_default.displayM;
                sd.vsyncI = sd_default.vsyncI;
                sd.resolutionI = sd_default.resolutionI;

                sd.pixelationAmounTH = sd_default.pixelationAmounTH;
                sd.pixelationAmounTW = sd_default.pixelationAmounTW;
                sd.pixelAspectIndex = sd_default.pixelAspectIndex;
                sd.colorPrecisioN = sd_default.colorPrecisioN;
                sd.patternIndex = sd_default.patternIndex;

                sd.vertexReS = sd_default.vertexReS;

                sd.shadowD = sd_default.shadowD;
                sd.brightnesS = sd_default.brightnesS;
                sd.huE = sd_default.huE;
                sd.contrasT = sd_default.contrasT;
                sd.saturatioN = sd_default.saturatioN;

                sd.colorFilterRed = sd_default.colorFilterRed;
                sd.colorFilterGreen = sd_default.colorFilterGreen;
                sd.colorFilterBlue = sd_default.colorFilterBlue;

                sd.ditherThreshold = sd_default.ditherThreshold;

                sd.shadowS = sd_default.shadowS;
                sd.softShadowS = sd_default.softShadowS;

                sd.blooM = sd_default.blooM;
                sd.blurMotioN = sd_default.blurMotioN;
                sd.pixelatioN = sd_default.pixelatioN;
                sd.ditherinG = sd_default.ditherinG;
                sd.jitterinG = sd_default.jitterinG;

                break;

            case 3:
                sd.masterV = sd_default.masterV;
                sd.sfxV = sd_default.sfxV;
                sd.musicV = sd_default.musicV;
                break;
        }
    }

    /// <summary>
    /// Look setters run first; each calls MouseSensitivitySet, which works from the sd_dummy values
    /// set so far.
    /// </summary>
    void ReloadAllEffectsWith_SettingsData_Value()
    {

        //look
        ChangeMouseSensitivityX(sd.mouseSensX);
        ChangeMouseSensitivityY(sd.mouseSensY);
        MatchSensitivity(sd.matchSens);
        InvertX(sd.invertX);
        InvertY(sd.invertY);

        //audio
        SetMasterVolume(sd.masterV);
        SetMusicVolume(sd.musicV);
        SetSFXVolume(sd.sfxV);

        //video
        SetTextureQuality(sd.qualityIn);
        SetShadowQuality(sd.shadowIn);
        ToggleShadows(sd.shadowS);
        SoftShadows(sd.softShadowS);
        ShadowDistance(sd.shadowD);

        SetDisplayMode(sd.displayM);
        SetResolution(sd.resolutionI);
        SwitchVsynch(sd.vsyncI);

        //video psx
        SetPixelation(sd.pixelatioN);
        SetDithering(sd.ditherinG);
        SetJittering(sd.jitterinG);
        SetVertexResolution(sd.vertexReS);

        SetPixelizationAmountH(sd.pixelationAmounTH);
        SetPixelizationAmountW(sd.pixelationAmounTW);
        SetColorPrecision(sd.colorPrecisioN);
        SetPatternIndex(sd.patternIndex);

        SetDitheringThreshold(sd.ditherThreshold);

        SetBloom(sd.blooM);
        SetMotionBlur(sd.blurMotioN);

        // Each channel setter reads the current filter colour and replaces only its own channel,
        // so this R, B, G order gives the same result as any other.
        SetRed(sd.colorFilterRed);
        SetBlue(sd.colorFilterBlue);
        SetGreen(sd.colorFilterGreen);

        SetBrightness(sd.brightnesS);
        SetContrast(sd.contrasT);
        SetHue(sd.huE);
        SetSaturation(sd.saturatioN);
    }

    #endregion

    #region Look
    private void MouseSensitivitySet()
    {
        // Before Start assigns playerLook there is nothing to update.
        if (playerLook == null)
            return;

        // Matched sensitivity copies X, including its inversion, to Y and ignores mouseSensY and
        // invertY: X of 2 with invertX gives -2 on both axes.
        if (sd_dummy.matchSens)
        {
            if (sd_dummy.invertX)
            {
                playerLook.sensX = -sd_dummy.mouseSensX;
                playerLook.sensY = playerLook.sensX;
            }
            else
            {
                playerLook.sensX = sd_dummy.mouseSensX;
                playerLook.sensY = playerLook.sensX;
            }
        }
        else
        {
            // Unmatched, each axis takes its own value and is negated when its own invert flag is
            // set.
            if (sd_dummy.invertX)
            {
                playerLook.sensX = -sd_dummy.mouseSensX;
            }
            else
            {
                playerLook.sensX = sd_dummy.mouseSensX;
            }

            if (sd_dummy.invertY)
            {
                playerLook.sensY = -sd_dummy.mouseSensY;
            }
            else
            {
                playerLook.sensY = sd_dummy.mouseSensY;
            }
        }

        // The look panel's text is refreshed on every sensitivity change, including those from the
        // reload.
        lookSettings.UpdateSettingText();
    }

    //connect this to sensX slider
    public void ChangeMouseSensitivityX(float sensX)
    {
        sd_dummy.mouseSensX = sensX;

        MouseSensitivitySet();
    }

    //connect this to sensY slider
    public void ChangeMouseSensitivityY(float sensY)
    {
        sd_dummy.mouseSensY = sensY;

        MouseSensitivitySet();
    }

    public void MatchSensitivity(bool matchSensitivity)
    {
        sd_dummy.matchSens = matchSensitivity;

        MouseSensitivitySet();
        // Toggles also pass sd_dummy to the look panel, not only refresh its text.
        lookSettings.UpdateLookUI(sd_dummy);
    }

    public void InvertX(bool invertX)
    {
        sd_dummy.invertX = invertX;

        MouseSensitivitySet();
        lookSettings.UpdateLookUI(sd_dummy);
    }

    public void InvertY(bool invertY)
    {
        sd_dummy.invertY = invertY;

        MouseSensitivitySet();
        lookSettings.UpdateLookUI(sd_dummy);
    }
    #endregion

    #region Audio

    public void SetMasterVolume(float value)
    {
        sd_dummy.masterV = value;
        // The 0–1 slider becomes decibels: 1 gives 0 dB, 0.5 about -6 dB, 0.1 gives -20 dB.
        mixer.SetFloat(mixerMaster, Mathf.Log10(value) * 20);

        // Every volume change passes the whole sd_dummy to the audio panel.
        audioSettings.UpdateAudioUI(sd_dummy);
    }

    public void SetMusicVolume(float value)
    {
        sd_dummy.musicV = value;
        mixer.SetFloat(mixerMusic, Mathf.Log10(value) * 20);

        audioSettings.UpdateAudioUI(sd_dummy);
    }

    public void SetSFXVolume(float value)
    {
        sd_dummy.sfxV = value;
        mixer.SetFloat(mixerSFX, Mathf.Log10(value) * 20);

        audioSettings.UpdateAudioUI(sd_dummy);
    }

    #endregion

    #region Video
    /// <summary>
    /// Each step up in masterTextureLimit skips one mip level, halving texture width and height.
    /// </summary>
    public void SetTextureQuality(int qualityIndex)
    {
        //if your using an array or variable then you have to use QualitySettings.masterTextureLimit instead
        //0 = VERYHIGH , 1 = HIGH , 3 = MEDIUM LOW , 4 = VERYLOW
        QualitySettings.masterTextureLimit = qualityIndex;

        sd_dummy.qualityIn = qualityIndex;
    }

    public void SetShadowQuality(int shadowIndex)
    {
        // Index 0 is 4096 and each step halves the shadow map, down to 256 at 4; other indexes
        // leave resolution as is but are still stored.
        switch(shadowIndex)
        {
            case 4:
                UnityGraphicsBullshit.MainLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._256;
                UnityGraphicsBullshit.AdditionalLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._256;
                break;

            case 3:
                UnityGraphicsBullshit.MainLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._512;
                UnityGraphicsBullshit.AdditionalLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._512;
                break;

            case 2:
                UnityGraphicsBullshit.MainLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._1024;
                UnityGraphicsBullshit.AdditionalLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._1024;
                break;

            case 1:
                UnityGraphicsBullshit.MainLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._2048;
                UnityGraphicsBullshit.AdditionalLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._2048;
                break;

            case 0:
                UnityGraphicsBullshit.MainLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._4096;
                UnityGraphicsBullshit.AdditionalLightShadowResolution = UnityEngine.Rendering.Universal.ShadowResolution._4096;
                break;
        }

        sd_dummy.shadowIn = shadowIndex;
    }

    public void ToggleShadows(bool shadows)
    {
        // The same flag drives shadow casting for the main light and additional lights.
        UnityGraphicsBullshit.AdditionalLightCastShadows = shadows;
        UnityGraphicsBullshit.MainLightCastShadows = shadows;

        sd_dummy.shadowS = shadows;
    }

    public void SoftShadows(bool softShadows)
    {
        UnityGraphicsBullshit.SoftShadowsEnabled = softShadows;

        sd_dummy.softShadowS = softShadows;
    }

    public void ShadowDistance(float value)
    {
        // Both the asset and the stored value are truncated: 37.9 becomes 37.
        urp_asset.shadowDistance = (int)value;

        sd_dummy.shadowD = (int)value;
    }

    public void SetDisplayMode(int displayMode)
    {
        // 0 and 1 only flip fullScreen, and 2 sets windowed mode; other values change nothing but
        // are still stored.
        switch (displayMode)
        {
            case 0:
                //fullscreen
                UnityEngine.Screen.fullScreen = true;
                break;

            case 1:
                UnityEngine.Screen.fullScreen = false;
                break;

            case 2:
                UnityEngine.Screen.fullScreenMode = FullScreenMode.Windowed;
                break;
        }

        sd_dummy.displayM = displayMode;
    }

    //SETUP RESOLUTION _____________________________________________________
    public void SetResolution(int resolutionIndex)
    {
        Debug.Log("RESINDEX: " + resolutionIndex.ToString());


        //in case its called too early, when everyting is null it will set null variables
        if (resolutions == null)
        {
            // Builds the list on first use, so the index can be resolved even if nothing has
            // called FindResolutions yet.
            Debug.Log("had to look for resolutions that were null");

            FindResolutions();
        }

        // Index 0 here is the last entry of Screen.resolutions, since the list is built in
        // reverse.
        Resolution res = invertResolutionArray[resolutionIndex];

        Debug.Log("setup resolution:: " + res.ToString());

        // Keeps the current fullscreen state while changing size.
        UnityEngine.Screen.SetResolution(res.width, res.height, UnityEngine.Screen.fullScreen);

        sd_dummy.resolutionI = resolutionIndex;

    }

    public void FindResolutions()
    {
        //first you find all reslutions possible
        resolutions = UnityEngine.Screen.resolutions;

        //then initialize temporary variables that you will setup with for loop to initialize view_option list
        string res;
        // Both lists are recreated on every call, so calling again replaces old entries rather
        // than appending to them.
        res_options = new List<string>();

        invertResolutionArray = new List<Resolution>();

        //first you were doing that from bottom to top beacuse i wasnt haacking the system back then when i wrote this code, but unfortunetly top to bottom was better
        //KEEP THIS TOP TO BOTTOM CHECK _ !!!!!_!!!!_________ IT WAS INVERTED AT FIRST
        for (int i = resolutions.Length - 1; i >= 0; i--)
        {
            res = resolutions[i].width.ToString() + " × " + resolutions[i].height.ToString();

            res_options.Add(res);
            invertResolutionArray.Add(resolutions[i]);
        }

    }
    //___________________________________________________________

    public void SwitchVsynch(int vsyncIndex)
    {
        // 0 turns vsync off; 1 waits for every vertical blank and 2 for every second one.
        QualitySettings.vSyncCount = vsyncIndex;

        sd_dummy.vsyncI = vsyncIndex;

        videoSettings.UpdateVideoUI(sd_dummy);
    }
    #endregion

    #region Video PSX

    public void SetPixelation(bool activated)
    {
        sd_dummy.pixelatioN = activated;

        // Toggles the renderer feature itself, so its pass is skipped entirely when off.
        renderFeatures[0].SetActive(activated);

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetDithering(bool activated)
    {
        sd_dummy.ditherinG = activated;

        renderFeatures[1].SetActive(activated);

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetJittering(bool activated)
    {
        sd_dummy.jitterinG = activated;

        foreach(Material m in psx_materials)
        {
            // Written to every loaded material as 1 or 0.
            m.SetInt("_Jittering", activated ? 1 : 0);
        }

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetVertexResolution(float value)
    {
        // The slider value is truncated to an int for both the stored setting and the shader
        // property.
        sd_dummy.vertexReS = (int)value;
        foreach(Material m in psx_materials)
        {
            m.SetInt("Vector1_B2CC132F", (int)value);
            
        }

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetPixelizationAmountH(float value)
    {
        // TryGet fetches the Pixelation override from gVolume's profile, and the change takes
        // effect through that volume.
        gVolume.profile.TryGet<PSX.Pixelation>(out PSX.Pixelation pPixelization);

        sd_dummy.pixelationAmounTH = (int)value;
        pPixelization.heightPixelation.value = (int)value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetPixelizationAmountW(float value)
    {
        gVolume.profile.TryGet<PSX.Pixelation>(out PSX.Pixelation pPixelization);

        sd_dummy.pixelationAmounTW = (int)value;
        // Width and height pixelation are separate parameters, so each slider changes only one.
        pPixelization.widthPixelation.value = (int)value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetColorPrecision(float value)
    {
        gVolume.profile.TryGet<PSX.Pixelation>(out PSX.Pixelation pPixelization);

        sd_dummy.colorPrecisioN = (int)value;
        pPixelization.colorPrecision.value = (int)value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetPatternIndex(float value)
    {
        gVolume.profile.TryGet<PSX.Dithering>(out PSX.Dithering pDithering);

        sd_dummy.patternIndex = (int)value;
        // Pattern index and threshold go to the dithering override, not the pixelation one.
        pDithering.patternIndex.value = (int)value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetDitheringThreshold(float value)
    {
        gVolume.profile.TryGet<PSX.Dithering>(out PSX.Dithering pDithering);
        
        sd_dummy.ditherThreshold = value;
        pDithering.ditherThreshold.value = value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetBloom(bool activated)
    {
        gVolume.profile.TryGet<Bloom>(out Bloom pBloom);

        // Bloom stays in the profile; only whether its intensity is overridden is toggled, so when
        // off this volume no longer sets bloom intensity.
        pBloom.intensity.overrideState = activated;
        
        sd_dummy.blooM = activated;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetMotionBlur(bool blurMotion)
    {
        gVolume.profile.TryGet<MotionBlur>(out MotionBlur pMotion);

        // Motion blur is turned on or off as a whole component, unlike bloom.
        pMotion.active = blurMotion;


        sd_dummy.blurMotioN = blurMotion;

        videoSettings.UpdateVideoUI(sd_dummy);
    }
    #endregion

    #region Video Grading

    //use these to set colorfilter color
    public void SetRed(float value)
    {
        sd_dummy.colorFilterRed = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        // Reading the current colour first keeps green and blue as they are.
        Color c = col.colorFilter.GetValue<Color>();
        c.r = sd_dummy.colorFilterRed;

        col.colorFilter.value = c;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetGreen(float value)
    {
        // Same read-modify-write as SetRed, for the green channel.
        sd_dummy.colorFilterGreen = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        Color c = col.colorFilter.GetValue<Color>();
        c.g = sd_dummy.colorFilterGreen;

        col.colorFilter.value = c;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetBlue(float value)
    {
        sd_dummy.colorFilterBlue = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        Color c = col.colorFilter.GetValue<Color>();
        c.b = sd_dummy.colorFilterBlue;

        col.colorFilter.value = c;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    //thise are just colorggai van falues
    public void SetBrightness(float value)
    {
        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        // Brightness is applied as post exposure, in EV stops.
        col.postExposure.value = value;

        sd_dummy.brightnesS = value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetSaturation(float value)
    {
        sd_dummy.saturatioN = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        col.saturation.value = value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    public void SetHue(float value)
    {
        sd_dummy.huE = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        // The hue shift value goes straight to the ColorAdjustments parameter without conversion.
        col.hueShift.value = value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }
    public void SetContrast(float value)
    {
        sd_dummy.contrasT = value;

        gVolume.profile.TryGet<ColorAdjustments>(out ColorAdjustments col);

        col.contrast.value = value;

        videoSettings.UpdateVideoUI(sd_dummy);
    }

    #endregion
}
