/*
 * Checks that each options panel pushes its values into the systems it governs (the look script,
 * renderer, audio mixer, crosshair and input bindings) and that Apply, Save and Reset write or
 * clear what a later start reads back from Data/Settings or PlayerPrefs. A setting named N on
 * panel P is reached at Options/P/NRow/N: Slide and Pick set the widget's value directly with no
 * frame, while Tick clicks it and waits one. Other tests cover pausing, restarting, main-menu
 * tabs, the credits and intro scenes and the radial menu.
 */
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus, settings panels and controls, driven as the player drives them.</summary>
public class SettingsTests : World
{
    static GameManager Manager => MasterpieceSingletons.main.gameManager;
    static PlayerLook Look => MasterpieceSingletons.main.playerManager.playerLook;

    static void Click(string path)
    {
        Host.Click(Find(path));
        Host.Frame();
    }

    static void Pause()
    {
        Host.Press("UI/Pause");
        Host.Frame();
    }

    static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();
    static string Text(string path) => Get<TextMeshProUGUI>(path).text;
    static bool Active(string path) => Find(path).activeInHierarchy;

    /// <summary>A slider dragged, a dropdown option picked.</summary>
    static void Slide(string panel, string name, float value) => Get<Slider>("Options/" + panel + "/" + name + "Row/" + name).value = value;
    static void Pick(string panel, string name, int option) => Get<TMP_Dropdown>("Options/" + panel + "/" + name + "Row/" + name).value = option;
    static void Tick(string panel, string name) => Click("Options/" + panel + "/" + name + "Row/" + name);

    /// <summary>
    /// Config and Saved reread the file on every access, so each assertion sees what is on disk at
    /// that moment.
    /// </summary>
    string Config => File.ReadAllText(Path.Combine(Data, "Settings", "Config.config"));
    SettingsData Saved => JsonUtility.FromJson<SettingsData>(Config);
    string ControlsFile => Path.Combine(Data, "Settings", "Controlls.config");

    /// <summary>Opens the radial menu, reads its key labels and lets go without a pick.</summary>
    static string RadialKeys()
    {
        Host.Hold("UI/CircleMenu");
        Host.Frame();
        // Labels are joined in map, inventory, journal order, so the default bindings read MIJ.
        string keys = Text("CircleMenu/MapKey") + Text("CircleMenu/InventoryKey") + Text("CircleMenu/JournalKey");
        Host.Release("UI/CircleMenu");
        Host.Frame();
        return keys;
    }

    /// <summary>
    /// An action such as UI/Map is split into the action map UI and the action Map, and the display
    /// string of that action's first binding, such as M, is returned.
    /// </summary>
    static string Key(string action) => MasterpieceSingletons.main.settingsManager.playerInput.actions
        .FindActionMap(action.Split('/')[0]).FindAction(action.Split('/')[1]).GetBindingDisplayString(0);

    [Fact]
    public void PauseStopsTimeAndFreesTheCursorTheConsoleTogglesOnlyInAMenuAndQuitQuits()
    {
        NewGame();
        // Outside a menu the console key does nothing; once paused, the same key opens the
        // console.
        Host.Press("UI/Console");
        Host.Frame();
        Assert.False(Active("Console"));

        Pause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Manager.gamePaused);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.False(Look.enabled);
        Assert.True(Active("PauseMenu"));
        Assert.Equal(Find("PauseMenu/Resume"), EventSystem.current.currentSelectedGameObject);
        Host.Press("UI/Console");
        Host.Frame();
        Assert.True(Active("Console"));

        // A second pause press restores time, the cursor lock and look input, and closes both the
        // pause menu and the console.
        Pause();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Look.enabled);
        Assert.False(Active("PauseMenu"));
        Assert.False(Active("Console"));

        Pause();
        Click("PauseMenu/Resume");
        Assert.Equal(1f, Time.timeScale);
        Pause();
        Click("PauseMenu/Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void RestartLevelAsksFirstCancelKeepsThePausedLevelConfirmReloadsIt()
    {
        NewGame();
        GameObject player = MasterpieceSingletons.main.playerManager.player;
        Pause();
        Click("PauseMenu/Restart");
        Assert.True(Active("ConfirmationPopup"));
        Assert.StartsWith("Are you sure you want to restart the level?", Text("ConfirmationPopup/Text"));

        Click("ConfirmationPopup/Cancel");
        // Frames run after Cancel so that a reload, had one started, would have destroyed the
        // player before the check below.
        Host.RunFrames(3);
        Assert.False(Active("ConfirmationPopup"));
        // These use Unity's overloaded comparison, which treats a destroyed object as null, so
        // player == null after Confirm shows the old scene's player was destroyed.
        Assert.True(player != null);
        Assert.True(Manager.gamePaused);

        Click("PauseMenu/Restart");
        Click("ConfirmationPopup/Confirm");
        Host.RunFrames(3);
        Assert.True(player == null);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("PauseMenu"));
        Assert.True(MasterpieceSingletons.main.playerManager.player.activeInHierarchy);
    }

    [Fact]
    public void MainMenuTabsShowOneAtATimeAndQuitToMainMenuBringsItBack()
    {
        Launch();
        Click("MainMenu/Look");
        Assert.True(Active("Options/Look"));
        Click("MainMenu/Video");
        Assert.False(Active("Options/Look"));
        Assert.True(Active("Options/Video"));
        Click("MainMenu/Video");
        Assert.False(Active("Options/Video"));
        Host.Press("UI/Console");
        Host.Frame();
        Assert.True(Active("Console"));
        Host.Press("UI/Console");
        Host.Frame();
        Assert.False(Active("Console"));

        Click("MainMenu/NewGame");
        Host.RunFrames(5);
        Pause();
        Click("PauseMenu/QuitToMainMenu");
        Host.RunFrames(6);
        Assert.True(Manager.isMainMenu);
        Assert.True(Active("MainMenu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void CreditsShowTheSkipKeyAndSkipReturnsToSceneZero()
    {
        Launch();
        Click("MainMenu/Credits");
        Click("Options/Credits/Play");
        Host.RunFrames(2);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        // The skip hint is checked after 1.1 seconds, when it is expected to name the bound key.
        Host.RunSeconds(1.1f);
        Assert.Equal("Press Enter to skip", Text("Canvas/Skip"));

        Host.Press("Player/Skip");
        Host.Frame();
        // Skip first loads build index 0; a few frames later the active scene is Forest with the
        // main menu shown.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.RunFrames(5);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void IntroLoadsHadesAfterThirtyFiveSecondsOrOnSkipAndShowsTheSchemesKey()
    {
        Launch();
        Host.LoadScene(1);
        // At 34 seconds the intro is still playing with the cursor hidden; 1.1 seconds more passes
        // the 35-second mark and Hades loads.
        Host.RunSeconds(34f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.False(Cursor.visible);
        Host.RunSeconds(1.1f);
        Assert.Equal("Hades", SceneManager.GetActiveScene().name);

        Host.SetControlScheme("Gamepad");
        Host.LoadScene(1);
        Host.RunSeconds(1.1f);
        Assert.Equal("Press Button North to skip", Text("Canvas/Skip"));
        Host.Press("Player/Skip");
        Host.Frame();
        Assert.Equal("Hades", SceneManager.GetActiveScene().name);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void RadialMenuPicksTheHoveredPageForTheHandsAndTheSamePickTwiceClosesIt()
    {
        NewGame();
        Animator hands = MasterpieceSingletons.main.playerManager.handsAnim;
        Host.Hold("UI/CircleMenu");
        Host.Frame();
        Assert.True(Active("CircleMenu"));
        Assert.False(Look.enabled);
        Assert.Equal("MIJ", Text("CircleMenu/MapKey") + Text("CircleMenu/InventoryKey") + Text("CircleMenu/JournalKey"));
        // Releasing the menu key while a page is hovered opens that page: Inventory sets the
        // hands' Inv parameter to 2 and hides the classic HUD.
        Host.PointerEnter(Find("CircleMenu/Inventory"));
        Host.Release("UI/CircleMenu");
        Host.Frame();
        Assert.False(Active("CircleMenu"));
        Assert.True(Look.enabled);
        Assert.Equal(2, hands.GetInteger("Inv"));
        Assert.False(Active("HUD/Classic"));

        // Let go with nothing hovered: the open page closes and the HUD comes back.
        Assert.Equal("MIJ", RadialKeys());
        Assert.Equal(0, hands.GetInteger("Inv"));
        Assert.True(Active("HUD/Classic"));

        // The journal key toggles the same parameter without the radial menu, to 3 and back to 0,
        // and takes effect before any frame runs.
        Host.Press("UI/Journal");
        Assert.Equal(3, hands.GetInteger("Inv"));
        Host.Press("UI/Journal");
        Assert.Equal(0, hands.GetInteger("Inv"));
    }

    [Fact]
    public void LookSettingsReachThePlayerApplyWritesTheConfigAndResetRestoresDefaults()
    {
        NewGame();
        Pause();
        Click("PauseMenu/Look");
        // With MatchSensitivity on by default, the X slider sets both axes, its label shows the
        // bare number and the Y row stays hidden.
        Slide("Look", "SensitivityX", 250);
        Assert.Equal((250f, 250f), (Look.sensX, Look.sensY));
        Assert.Equal("250", Text("Options/Look/SensX"));
        Assert.False(Active("Options/Look/SensitivityYRow"));

        // Ticking turns matching off: the Y row appears, the labels gain X: and Y: prefixes, and
        // InvertY negates only the Y value, 90 to -90.
        Tick("Look", "MatchSensitivity");
        Assert.True(Active("Options/Look/SensitivityYRow"));
        Slide("Look", "SensitivityY", 90);
        Tick("Look", "InvertY");
        Assert.Equal((250f, -90f), (Look.sensX, Look.sensY));
        Assert.Equal("X: 250", Text("Options/Look/SensX"));
        Assert.Equal("Y: 90", Text("Options/Look/SensY"));
        Assert.True(Saved.matchSens);

        Click("Options/Look/Apply");
        // The file stores magnitudes and flags apart: sensitivity Y is kept as 90 with invertY
        // true, and after the restart the look script again holds -90.
        Assert.Equal((false, true, 250f, 90f), (Saved.matchSens, Saved.invertY, Saved.mouseSensX, Saved.mouseSensY));
        Pause();
        Click("PauseMenu/Restart");
        Click("ConfirmationPopup/Confirm");
        Host.RunFrames(3);
        Assert.Equal((250f, -90f), (Look.sensX, Look.sensY));

        Pause();
        Click("PauseMenu/Look");
        // Reset restores 170 on both axes with matching on and writes the config immediately,
        // without Apply.
        Click("Options/Look/Reset");
        Assert.Equal((170f, 170f), (Look.sensX, Look.sensY));
        Assert.Equal((true, false, 170f), (Saved.matchSens, Saved.invertY, Saved.mouseSensY));
        Assert.True(Get<Toggle>("Options/Look/MatchSensitivityRow/MatchSensitivity").isOn);
    }

    [Fact]
    public void MatchedSensitivityFollowsXAndItsInversionOnBothAxes()
    {
        NewGame();
        Pause();
        Click("PauseMenu/Look");
        Tick("Look", "MatchSensitivity");
        Slide("Look", "SensitivityY", 90);
        Tick("Look", "InvertY");
        // Turning matching back on makes Y follow X, dropping both the 90 and the Y inversion;
        // InvertX then negates both axes, 170 to -170.
        Tick("Look", "MatchSensitivity");
        Assert.Equal((170f, 170f), (Look.sensX, Look.sensY));
        Tick("Look", "InvertX");
        Assert.Equal((-170f, -170f), (Look.sensX, Look.sensY));
    }

    [Fact]
    public void VideoSettingsReachTheRendererApplyKeepsThemForTheNextStartAndResetRestoresDefaults()
    {
        Launch();
        Click("MainMenu/Video");
        Assert.Equal(3, Get<TMP_Dropdown>("Options/Video/ResolutionRow/Resolution").options.Count);
        Pick("Video", "Quality", 3);
        Pick("Video", "ShadowQuality", 4);
        Pick("Video", "Resolution", 2);
        Pick("Video", "DisplayMode", 2);
        Pick("Video", "Vsync", 1);
        // Each of these ticks flips a default: pixelation goes off, hiding its height row, bloom's
        // intensity override goes off and motion blur comes on.
        Tick("Video", "Pixelation");
        Tick("Video", "Bloom");
        Tick("Video", "MotionBlur");
        Slide("Video", "VertexResolution", 64);
        Slide("Video", "Saturation", 30);
        Assert.False(Active("Options/Video/PixelationHeightRow"));
        Assert.Equal("64", Text("Options/Video/Value5"));
        // Apply writes the dropdown indices as picked, for example quality 3 and resolution 2,
        // together with pixelation off.
        Click("Options/Video/Apply");
        Assert.Equal((3, 4, 2, 2, false), (Saved.qualityIn, Saved.shadowIn, Saved.resolutionI, Saved.displayM, Saved.pixelatioN));

        // After a fresh Launch the choices are expected on the live systems: quality 3 gives a
        // masterTextureLimit of 3, shadow option 4 a 256 shadowmap and resolution 2 with display
        // mode 2 a windowed 1280 by 720 screen.
        Launch();
        VolumeProfile profile = MasterpieceSingletons.main.GetComponentInChildren<Volume>().profile;
        profile.TryGet(out Bloom bloom);
        profile.TryGet(out MotionBlur blur);
        profile.TryGet(out ColorAdjustments colour);
        Assert.Equal(3, QualitySettings.masterTextureLimit);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(256, Game.Pipeline.mainLightShadowmapResolution);
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.False(Game.RenderFeatures[0].isActive);
        Assert.False(bloom.intensity.overrideState);
        Assert.True(blur.active);
        Assert.Equal(30f, colour.saturation.value);
        // The vertex resolution of 64 is read back from the first material in
        // Resources/PSX_materials through one of its integer shader properties.
        Assert.Equal(64, ((Material)Resources.LoadAll("PSX_materials", typeof(Material))[0]).GetInt("Vector1_B2CC132F"));

        Click("MainMenu/Video");
        // Reset brings back the defaults (texture limit 0, a 2048 shadowmap, a 1920-wide
        // fullscreen display), turns the pixelation row back on and writes the config at once.
        Click("Options/Video/Reset");
        Assert.Equal((0, 2048, 1920, true), (QualitySettings.masterTextureLimit, Game.Pipeline.mainLightShadowmapResolution, Screen.width, Screen.fullScreen));
        Assert.True(Game.RenderFeatures[0].isActive && bloom.intensity.overrideState && !blur.active);
        Assert.True(Active("Options/Video/PixelationHeightRow"));
        Assert.Equal((0, 1, true), (Saved.qualityIn, Saved.shadowIn, Saved.pixelatioN));
    }

    static float Decibels(string parameter)
    {
        Game.Mixer.GetFloat(parameter, out float value);
        return value;
    }

    [Fact]
    public void AudioVolumesReachTheMixerInDecibelsApplyKeepsThemAndResetRestoresFull()
    {
        Launch();
        Click("MainMenu/Audio");
        Slide("Audio", "Master", 0.5f);
        Slide("Audio", "Music", 0.1f);
        Slide("Audio", "Effects", 0.0001f);
        // Slider values map to decibels as 20 * log10(value): 0.5 gives about -6.02, 0.1 gives -20
        // and 0.0001 gives -80; the last argument is the number of decimal places compared.
        Assert.Equal(-6.02f, Decibels("MasterVolume"), 2);
        Assert.Equal(-20f, Decibels("MusicVolume"), 3);
        Assert.Equal(-80f, Decibels("SFXVolume"), 3);
        Assert.Equal("50", Text("Options/Audio/MasterValue"));
        Click("Options/Audio/Apply");
        Assert.Equal((0.5f, 0.1f), (Saved.masterV, Saved.musicV));

        // Reopened without Apply, the panel takes the saved values again.
        Slide("Audio", "Music", 0.8f);
        Click("MainMenu/Audio");
        Click("MainMenu/Audio");
        Assert.Equal(-20f, Decibels("MusicVolume"), 3);

        Launch();
        Assert.Equal(-6.02f, Decibels("MasterVolume"), 2);
        Click("MainMenu/Audio");
        Click("Options/Audio/Reset");
        // Reset sets every slider to 1, which is 0 dB, and saves 1 at once; the music label then
        // reads 100.
        Assert.Equal((0f, 0f, 0f), (Decibels("MasterVolume"), Decibels("MusicVolume"), Decibels("SFXVolume")));
        Assert.Equal("100", Text("Options/Audio/MusicValue"));
        Assert.Equal((1f, 1f), (Saved.masterV, Saved.sfxV));
    }

    [Fact]
    public void MiscSettingsShapeTheHudCrosshairAndAreKeptInPlayerPrefs()
    {
        Launch();
        Image crosshair = MasterpieceSingletons.main.uIElements.crosshair;
        Click("MainMenu/Misc");
        // Opening the Misc panel is enough for SavedMisc and a crosshair alpha of 1 to be in
        // PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("SavedMisc"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("crsAlpha"));
        // Dropdown option 2 is the Dot sprite, the Red slider changes only the red channel of an
        // otherwise white colour, and the sizes scale the crosshair and HUD uniformly.
        Pick("Misc", "Crosshair", 2);
        Slide("Misc", "Red", 0.5f);
        Slide("Misc", "CrosshairSize", 1.5f);
        Slide("Misc", "HudSize", 0.8f);
        Tick("Misc", "AutoCrosshair");
        Assert.Equal("Dot", crosshair.sprite.name);
        Assert.Equal(new Color(0.5f, 1, 1, 1), crosshair.color);
        Assert.Equal(Vector3.one * 1.5f, crosshair.rectTransform.localScale);
        Assert.Equal(Vector3.one * 0.8f, MasterpieceSingletons.main.uIElements.hud.transform.localScale);
        Assert.False(Manager.autoCrosshair);
        Click("Options/Misc/Save");

        // After Save, a fresh Launch rebuilds the crosshair and HUD from PlayerPrefs, and the red
        // value label shows two decimals, 0.50.
        Launch();
        crosshair = MasterpieceSingletons.main.uIElements.crosshair;
        Assert.Equal("Dot", crosshair.sprite.name);
        Assert.Equal(0.5f, crosshair.color.r);
        Assert.Equal(Vector3.one * 0.8f, MasterpieceSingletons.main.uIElements.hud.transform.localScale);
        Click("MainMenu/Misc");
        Assert.Equal("0.50", Text("Options/Misc/MiscValue0"));
        Assert.False(Get<Toggle>("Options/Misc/AutoCrosshairRow/AutoCrosshair").isOn);

        Click("Options/Misc/Default");
        Assert.Equal("Hand", crosshair.sprite.name);
        Assert.Equal(Color.white, crosshair.color);
    }

    [Fact]
    public void ARebindIsSavedLoadedOnTheNextStartForEveryBindAndResetToDefaults()
    {
        NewGame();
        Pause();
        Click("PauseMenu/Controls");
        // Rebinding with cancel as the path keeps M; a real key path replaces it and the display
        // string follows, here K.
        Commands.Rebind("UI/Map", 0, "cancel");
        Assert.Equal("M", Key("UI/Map"));
        Commands.Rebind("UI/Map", 0, "<Keyboard>/k");
        Assert.Equal("K", Key("UI/Map"));
        Click("Options/Controls/Save");
        Assert.Contains("<Keyboard>/k", File.ReadAllText(ControlsFile));
        // One pause press from the Controls panel resumes the game, and the radial menu already
        // shows the new map key.
        Pause();
        Assert.False(Manager.gamePaused);
        Assert.Equal("KIJ", RadialKeys());

        Launch();
        Click("MainMenu/NewGame");
        Host.RunFrames(5);
        Assert.Equal("KIJ", RadialKeys());
        Pause();
        Assert.True(Manager.gamePaused);

        Click("PauseMenu/Controls");
        Click("Options/Controls/Reset");
        Assert.Equal("M", Key("UI/Map"));
        Assert.Equal("", File.ReadAllText(ControlsFile));
        Pause();
        Assert.Equal("MIJ", RadialKeys());
    }

    [Fact]
    public void ClosingControlsWithoutSavingRollsBackToTheBindsItOpenedWith()
    {
        NewGame();
        Pause();
        Click("PauseMenu/Controls");
        Commands.Rebind("UI/Map", 0, "<Keyboard>/k");
        // Closing the panel by its pause-menu button without Save restores M and leaves the file
        // empty.
        Click("PauseMenu/Controls");
        Assert.Equal("M", Key("UI/Map"));
        Assert.Equal("", File.ReadAllText(ControlsFile));

        Click("PauseMenu/Controls");
        Commands.Rebind("UI/Map", 0, "<Keyboard>/k");
        Click("Options/Controls/Save");
        // After Save, closing and reopening the panel makes K the bind to return to; the unsaved H
        // for Journal is then undone when Pause closes the panel, giving KJ.
        Click("PauseMenu/Controls");
        Click("PauseMenu/Controls");
        Commands.Rebind("UI/Journal", 0, "<Keyboard>/h");
        Pause();
        Assert.Equal("KJ", Key("UI/Map") + Key("UI/Journal"));
        Assert.DoesNotContain("<Keyboard>/h", File.ReadAllText(ControlsFile));
    }
}
