/*
 * Builds the hub prefab that carries the game's managers, the canvas with the HUD, menus and
 * option panels, the audio and the save system. MakeHub creates the children, hands their
 * references to UIElements and the managers through Set, and calls MakeMenus and then
 * MakeSettingsPanels, which reads the panels MakeMenus stored on the MenuStateMachine. Button
 * callbacks are bound to component instances as persistent listeners, so each component must exist
 * before its buttons are made. Everything reads the static assets from MakeAssets, which must
 * already be set.
 */
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// The hub prefab that SingletonLoader instantiates in every scene: the managers, the canvas with
/// the HUD and every menu, the audio and the save system.
/// </summary>
public static partial class Game
{
    public static GameObject HubPrefab;

    /// <summary>
    /// Returns the prefab root. The Obj calls below fix the order of the hub's children, and the
    /// comment about the canvas depends on that order.
    /// </summary>
    static GameObject MakeHub()
    {
        GameObject hub = Prefab("MasterpieceSingletons");
        hub.AddComponent<MasterpieceSingletons>();

        // The Volume starts on Profiles[0], and PostProcessingGraphics gets both that Volume and
        // all ten profiles. The settings manager later receives the same Volume as gVolume.
        GameObject volumeObj = Obj("GlobalVolume", hub);
        Volume volume = volumeObj.AddComponent<Volume>();
        volume.profile = Profiles[0];
        Add<PostProcessingGraphics>(volumeObj, "volume", volume, "profiles", Profiles);

        // The canvas starts before the managers: the map board's first toggle resumes the game, and
        // the game manager's main menu must come after it to free the cursor.
        GameObject canvasObj = Obj("Canvas", hub);
        Obj("EventSystem", hub).AddComponent<UnityEngine.EventSystems.EventSystem>();
        GameObject audio = Obj("AudioManager", hub);
        GameObject save = Obj("DataPersistanceManager", hub);
        GameObject managers = Obj("Managers", hub);

        // ---- canvas: HUD ----
        Canvas canvas = canvasObj.AddComponent<Canvas>();
        // UIElements is filled over several Set calls. "mainMenu" is set to null here and set
        // again once MakeMenus has made the main menu.
        UIElements ui = canvasObj.AddComponent<UIElements>();
        GameObject hud = Obj("HUD", canvasObj);
        Image crosshair = Image(hud, "Crosshair");
        GameObject notification = Obj("Notification", hud);
        GameObject guide = Obj("SideNotification", hud);
        GameObject classic = Obj("Classic", hud);
        // The coin counter's container starts inactive, unlike the rest of the HUD.
        GameObject coinSpace = Obj("CoinSpace", canvasObj, false);
        // This single array is shared by UIElements.localMaps and MapBoardSystem.localMaps, so
        // both index the same ten sprites.
        Sprite[] maps = Enumerable.Range(0, 10).Select(i => Sprite("Map " + i)).ToArray();
        // QTEIcons gets one inactive object per letter of "WASDQEZXC", nine in all, in that order.
        Set(ui,
            "mainMenu", null, "hud", hud, "crosshair", crosshair, "notification", notification, "classic", classic,
            "uiAnim", hud.AddComponent<Animator>(), "uiAnim_guide", guide.AddComponent<Animator>(),
            "notAnim", notification.AddComponent<Animator>(),
            "notif_txt", Text(notification, "Text"), "notif_nextTxt", Text(notification, "NextKey"),
            "not_button_mask", Image(notification, "ButtonMask"), "not_guide_txt", Text(guide, "Text"),
            "brief", Text(hud, "Brief"), "playerHealth", Text(hud, "Health", "100"), "playerAmmo", Text(hud, "Ammo"),
            "coinSpace", coinSpace, "coinsCount", Text(coinSpace, "Coins"),
            "crosshairs", new[] { Sprite("Hand"), Sprite("Magic"), Sprite("Dot") }, "localMaps", maps,
            "QTEIcons", "WASDQEZXC".Select(k => Obj("QTE " + k, hud, false)).ToArray(),
            "eee", Obj("Eee", hud, false), "star", Obj("Star", hud, false),
            "spinningLogo", Obj("SpinningLogo", canvasObj, false));

        // ---- loading screen ----
        GameObject loading = Obj("LoadingScreen", canvasObj, false);
        // Slider puts the bar in its own "BarRow" child, with the default 0–1 range and no
        // listener.
        Set(ui, "loading_screen", loading, "loading_bar", Slider(loading, "Bar", null));

        // ---- confirmation popup ----
        GameObject popupObj = Obj("ConfirmationPopup", canvasObj, false);
        // The popup object starts inactive. Its Confirm and Cancel buttons get no listeners here.
        ConfirmationPopupMenu popup = Add<ConfirmationPopupMenu>(popupObj, "displayText", Text(popupObj, "Text"),
            "confirmButton", Button(popupObj, "Confirm"), "cancelButton", Button(popupObj, "Cancel"));
        Set(ui, "confirmationPopupMenu", popup);

        // ---- map board and brief ----
        GameObject boardObj = Obj("MapBoardSystem", canvasObj);
        // Board and brief start inactive under an active MapBoardSystem object, so the system's
        // component runs while both panels are hidden.
        GameObject board = Obj("MapBoard", boardObj, false);
        GameObject brief = Obj("Brief", boardObj, false);
        Image mainMap = Image(board, "MainMap"), localMap = Image(board, "LocalMap");
        MapBoardSystem mapBoardSystem = Add<MapBoardSystem>(boardObj, "localMaps", maps, "mapBoard", board,
            "main_map", mainMap, "local_map", localMap, "briefObj", brief, "briefText", Text(brief, "Text"),
            "scrollRect", brief.AddComponent<ScrollRect>(), "buttonText", Text(board, "SwitchMapText"));
        // These buttons are made after the Add so their listeners bind to this MapBoardSystem
        // instance.
        Button(board, "SwitchMap", mapBoardSystem.SwitchLocalMap);
        Button(board, "OpenBrief", mapBoardSystem.OpenBrief);
        Set(ui, "mapBoardSystem", mapBoardSystem, "mapBoard", board, "mainMap", mainMap.gameObject,
            "localMap", localMap.gameObject, "briefObj", brief);

        // ---- inventory ----
        GameObject inventoryTab = Obj("InventoryTab", canvasObj, false);
        // The inventory rows' parent; its transform is what Inventory receives as itemContent.
        GameObject itemContent = Obj("ItemContent", inventoryTab);
        Set(ui, "inventoryTab", inventoryTab);

        // ---- radial menu ----
        GameObject circleObj = Obj("CircleMenuSystem", canvasObj);
        GameObject circle = Obj("CircleMenu", circleObj, false);
        // CircleMenu sits on the active parent while the menu itself starts inactive.
        CircleMenu circleMenu = Add<CircleMenu>(circleObj, "circleMenu", circle, "bind_map", Text(circle, "MapKey"),
            "bind_journal", Text(circle, "JournalKey"), "bind_inventory", Text(circle, "InventoryKey"));
        string[] circleItems = { "Map", "Inventory", "Journal" };
        // The buttons get menu_index 1 to 3, following circleItems: Map = 1, Inventory = 2,
        // Journal = 3.
        for (int i = 0; i < 3; i++)
        {
            GameObject b = Obj(circleItems[i], circle);
            Add<CircleMenu_Button>(b, "menu_index", i + 1, "icon", Obj("Icon", b), "mask", Obj("Mask", b, false), "circleMenu", circleMenu);
        }

        // ---- menus ----
        MenuStateMachine menus = MakeMenus(canvasObj, popup, inventoryTab);
        // Overwrites the null mainMenu set earlier with the main menu object MakeMenus built.
        Set(ui, "menuStateMachine", menus, "mainMenu", menus.mainMenuUI);

        // ---- managers ----
        PlayerInput playerInput = managers.AddComponent<PlayerInput>();
        // PlayerInput uses the asset of the same Controls instance the skip and map-board action
        // references below are made from.
        playerInput.actions = Actions;
        GameObject mainMenuCam = Obj("MainMenuCamera", hub, false);
        // The masks keep every layer but the player and enemy layers, or every layer but the
        // player layer.
        Add<GameManager>(managers,
            "ignorePlayerEnemy", (LayerMask)~((1 << PlayerLayer) | (1 << EnemyLayer)), "ignorePlayer", (LayerMask)~(1 << PlayerLayer),
            "questPointer", QuestPointerPrefab(), "skipAction", InputActionReference.Create(Controls.Player.Skip),
            "mapBoardAction", InputActionReference.Create(Controls.UI.MapBoard),
            "mainMenuCam", mainMenuCam, "mainMenuCam_UI", Obj("UI", mainMenuCam).AddComponent<Camera>(),
            "menuCamAnim", mainMenuCam.AddComponent<Animator>());
        // The main-menu camera object gets its own Camera, separate from the one on its "UI"
        // child.
        mainMenuCam.AddComponent<Camera>();
        managers.AddComponent<PlayerManager>();
        Add<ObjectPooler>(managers, "decal", Prefab("Decal"), "bloodSplatterDecal", Prefab("BloodSplatter"),
            "bloodSplashDecal", Prefab("BloodSplash"),
            "shotgunPart", Prefab("ShotgunParticles", p => p.AddComponent<ParticleSystem>()),
            "explosionPart", Prefab("ExplosionParticles", p => p.AddComponent<ParticleSystem>()));
        // Through reflection, each non-public instance field of SpawnObject typed ParticleSystem
        // gets a new ParticleSystem on a child of "Particles" named after the field. Fields of
        // other types are left unset.
        SpawnObject spawn = managers.AddComponent<SpawnObject>();
        GameObject particles = Obj("Particles", managers);
        foreach (var f in typeof(SpawnObject).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
            if (f.FieldType == typeof(ParticleSystem)) f.SetValue(spawn, Particles(particles, f.Name));
        // Inventory starts with an empty controller array, not null.
        Add<Inventory>(managers, "itemContent", itemContent.transform, "inventoryItem", InventoryItemPrefab(),
            "inventoryItems", new ItemController[0]);
        Add<ItemDatabase>(managers, "items", Items);
        Add<QuestDatabase>(managers, "quests", Quests);
        managers.AddComponent<CharacterVoiceover>();
        // The settings manager shares the Volume, the mixer, the renderer features and the
        // pipeline asset with the rest of the hub.
        SettingsManager settings = Add<SettingsManager>(managers, "playerInput", playerInput, "mixer", Mixer,
            "gVolume", volume, "renderFeatures", RenderFeatures, "urp_asset", Pipeline);
        // This must follow MakeMenus, whose menuOptionsUI it reads, and the SettingsManager Add,
        // whose methods its controls call.
        MakeSettingsPanels(menus, settings);
        UISounds(canvasObj, menus);

        // ---- audio ----
        AudioSource music = audio.AddComponent<AudioSource>();
        // One Sound per name from AllSoundNames. Only "footsteps" and "magic" loop, with 2-second
        // clips; every other sound gets a 0.5-second clip. Volume and pitch are 1.
        Add<AudioManager>(audio, "sounds", AllSoundNames().Select(n => new Sound
        {
            name = n, clip = Clip(n, n == "footsteps" || n == "magic" ? 2f : 0.5f), volume = 1, pitch = 1,
            loop = n == "footsteps" || n == "magic",
        }).ToArray());
        // Five scene entries, each with one 60-second clip at volume 0.8, all playing through the
        // single AudioSource above.
        Add<MusicManager>(audio, "asss", music, "sceneMusic", new[] { "MainMenu", "Default", "Forest", "Hades", "Tartarus" }
            .Select(n => new SceneMusic { name = n, clips = new[] { new MusicClip { clip = Clip(n + " theme", 60), volume = 0.8f } } }).ToArray());

        // The save system is given only its file name.
        Add<DataPersistanceManager>(save, "fileName", "data.game");
        return hub;
    }

    /// <summary>Sets several inspector values on one component.</summary>
    static void Set(Component c, params object[] values)
    {
        // Values alternate name and value. An odd count throws IndexOutOfRangeException at the
        // last name, and a name that is not a string throws InvalidCastException.
        for (int i = 0; i < values.Length; i += 2) Host.Set(c, (string)values[i], values[i + 1]);
    }

    /// <summary>
    /// Builds the menus and returns their state machine. The option panels are stored on it in a
    /// fixed order that MakeSettingsPanels and the SwitchMenuUI indices rely on.
    /// </summary>
    static MenuStateMachine MakeMenus(GameObject canvasObj, ConfirmationPopupMenu popup, GameObject inventoryTab)
    {
        GameObject menusObj = Obj("Menus", canvasObj);
        MenuStateMachine menus = menusObj.AddComponent<MenuStateMachine>();
        GameObject mainMenu = Obj("MainMenu", canvasObj, false);
        GameObject pause = Obj("PauseMenu", canvasObj, false);
        GameObject console = Obj("Console", canvasObj, false);
        GameObject journal = Obj("Journal", canvasObj, false);
        GameObject options = Obj("Options", canvasObj);
        // Panel indices: 0 Look, 1 Video, 2 Audio, 3 Misc, 4 Controls, 5 SaveGame, 6 LoadGame, 7
        // Credits.
        string[] panels = { "Look", "Video", "Audio", "Misc", "Controls", "SaveGame", "LoadGame", "Credits" };
        GameObject[] panelObjs = panels.Select(p => Obj(p, options, false)).ToArray();

        // The state machine exists first, so these buttons bind to its NewGame and ContinueGame.
        Button newGame = Button(mainMenu, "NewGame", menus.NewGame);
        Button continueGame = Button(mainMenu, "Continue", menus.ContinueGame);
        // The spinning logo goes to the left of the hovered or selected one of these two.
        Add<ButtonShowLogo>(newGame.gameObject, "logoPos", Obj("LogoPos", newGame.gameObject, new Vector3(-100, 40, 0)).transform);
        Add<ButtonShowLogo>(continueGame.gameObject, "logoPos", Obj("LogoPos", continueGame.gameObject, new Vector3(-100, 0, 0)).transform);
        // Both menus open the option panels: the main menu all but Save Game, the pause menu all but the credits.
        for (int i = 0; i < panels.Length; i++)
        {
            // Each listener carries its panel index as the argument, e.g. the Video button calls
            // SwitchMenuUI(1).
            if (i != 5) Button(mainMenu, panels[i]).onClick.AddPersistentListener(menus.SwitchMenuUI, i);
            if (i < 7) Button(pause, panels[i]).onClick.AddPersistentListener(menus.SwitchMenuUI, i);
        }
        Button(mainMenu, "Quit", menus.Exit);
        Button(pause, "Resume", menus.SwitchPauseMenu);
        Button(pause, "Restart", menus.RestartLevel);
        Button(pause, "QuitToMainMenu", menus.QuitToMainMenu);
        Button(pause, "Quit", menus.Exit);
        // Only the credits panel gets a button of its own here.
        Button(panelObjs[7], "Play", menus.LoadCredits);
        // continue_button_text is found through the "Label" child that Button adds to every
        // button.
        Set(menus, "menuOptionsUI", panelObjs, "gameMenuTabsUI", new[] { inventoryTab, journal },
            "pauseMenuUI", pause, "mainMenuUI", mainMenu, "consoleUI", console, "conf_PopupMenu", popup,
            "newGame_button", newGame, "continueGame_button", continueGame,
            "continue_button_text", continueGame.transform.Find("Label").GetComponent<TextMeshProUGUI>());
        // Continue is first selected on the main menu and Resume on the pause menu. Resume is
        // found by its name, so it has to exist already.
        Add<Switch_FirstSelected>(mainMenu, "firstSelected_gameObject", continueGame.gameObject);
        Add<Switch_FirstSelected>(pause, "firstSelected_gameObject", pause.transform.Find("Resume").gameObject);

        // One slot prefab serves both the save and the load panel.
        GameObject slotPrefab = Prefab("SaveSlot", p =>
        {
            Add<SaveSlot>(p, "profileIdText", Text(p, "ProfileId"), "dateText", Text(p, "Date"),
                "screenshot", Image(p, "Screenshot"), "saveSlotButton", p.AddComponent<Button>());
        });
        // Index 5 is the save panel and 6 the load panel. Only 6 has isLoadingGame set and a
        // button labelled "Load", and only 5 gets a "NewSave" button.
        for (int i = 5; i <= 6; i++)
        {
            GameObject panel = panelObjs[i];
            SaveSlotsMenu slots = panel.AddComponent<SaveSlotsMenu>();
            Set(slots, "isLoadingGame", i == 6, "confirmationPopup", popup, "menuContent", Obj("Content", panel).transform,
                "saveSlotPrefab", slotPrefab, "menuButton", Button(panel, i == 6 ? "Load" : "Save", slots.SaveSlotPick),
                "deleteButton", Button(panel, "Delete", slots.OnDeleteClick));
            if (i == 5) Button(panel, "NewSave", slots.ClickToCreateNewSave);
        }
        return menus;
    }

    static void MakeSettingsPanels(MenuStateMachine menus, SettingsManager s)
    {
        // The panels in MakeMenus order, so p[0] to p[4] are Look, Video, Audio, Misc and
        // Controls.
        GameObject[] p = menus.menuOptionsUI;

        // Both sensitivity sliders range from 10 to 500.
        LookSettings look = p[0].AddComponent<LookSettings>();
        Set(look, "lookTexts", new[] { Text(p[0], "SensX"), Text(p[0], "SensY") },
            "matchSen", Toggle(p[0], "MatchSensitivity", s.MatchSensitivity), "inX", Toggle(p[0], "InvertX", s.InvertX),
            "inY", Toggle(p[0], "InvertY", s.InvertY), "sliderX", Slider(p[0], "SensitivityX", s.ChangeMouseSensitivityX, 10, 500),
            "sliderY", Slider(p[0], "SensitivityY", s.ChangeMouseSensitivityY, 10, 500));
        // These rows are the "…Row" parents that Slider and Toggle create, so hiding one hides the
        // whole row.
        Set(look, "goSliderY", p[0].transform.Find("SensitivityYRow").gameObject, "invertY", p[0].transform.Find("InvertYRow").gameObject);
        Button(p[0], "Apply", look.ApplySettingsLook);
        Button(p[0], "Reset", look.ResetDefault);

        VideoSettings video = p[1].AddComponent<VideoSettings>();
        // The video panel gets 7 toggles, 14 sliders and 6 dropdowns, each array in the order
        // listed. The Resolution dropdown starts with no options, and PixelAspect has no listener.
        Set(video,
            "toggles", new[]
            {
                Toggle(p[1], "Shadows", s.ToggleShadows), Toggle(p[1], "SoftShadows", s.SoftShadows), Toggle(p[1], "Bloom", s.SetBloom),
                Toggle(p[1], "MotionBlur", s.SetMotionBlur), Toggle(p[1], "Pixelation", s.SetPixelation),
                Toggle(p[1], "Dithering", s.SetDithering), Toggle(p[1], "Jittering", s.SetJittering),
            },
            "sliders", new[]
            {
                Slider(p[1], "ShadowDistance", s.ShadowDistance, 0, 300), Slider(p[1], "Brightness", s.SetBrightness, -2, 2),
                Slider(p[1], "Hue", s.SetHue, -180, 180), Slider(p[1], "Contrast", s.SetContrast, -100, 100),
                Slider(p[1], "Saturation", s.SetSaturation, -100, 100), Slider(p[1], "Red", s.SetRed),
                Slider(p[1], "Green", s.SetGreen), Slider(p[1], "Blue", s.SetBlue),
                Slider(p[1], "PixelationHeight", s.SetPixelizationAmountH, 64, 1080), Slider(p[1], "ColorPrecision", s.SetColorPrecision, 2, 64),
                Slider(p[1], "Pattern", s.SetPatternIndex, 0, 3), Slider(p[1], "DitherThreshold", s.SetDitheringThreshold, 0, 10),
                Slider(p[1], "PixelationWidth", s.SetPixelizationAmountW, 64, 1920), Slider(p[1], "VertexResolution", s.SetVertexResolution, 8, 128),
            },
            "dropdowns", new[]
            {
                Dropdown(p[1], "Quality", s.SetTextureQuality, "Very high", "High", "Medium", "Low", "Very low"),
                Dropdown(p[1], "ShadowQuality", s.SetShadowQuality, "4096", "2048", "1024", "512", "256"),
                Dropdown(p[1], "DisplayMode", s.SetDisplayMode, "Fullscreen", "Borderless", "Windowed"),
                Dropdown(p[1], "Resolution", s.SetResolution), Dropdown(p[1], "Vsync", s.SwitchVsynch, "Off", "On"),
                Dropdown(p[1], "PixelAspect", null, "3:2", "4:3", "16:9"),
            },
            "texts", Enumerable.Range(0, 6).Select(i => Text(p[1], "Value" + i)).ToArray(),
            "colorAdjustmentTexts", Enumerable.Range(0, 7).Select(i => Text(p[1], "Grading" + i)).ToArray());
        Button(p[1], "Apply", video.ApplySettingsVideo);
        Button(p[1], "Reset", video.ResetDefaults);

        // The volume sliders bottom out at 0.0001, not 0.
        AudioSettings audio = Add<AudioSettings>(p[2], "sliders", new[]
            {
                Slider(p[2], "Master", s.SetMasterVolume, 0.0001f, 1), Slider(p[2], "Effects", s.SetSFXVolume, 0.0001f, 1),
                Slider(p[2], "Music", s.SetMusicVolume, 0.0001f, 1),
            },
            "texts", new[] { Text(p[2], "MasterValue"), Text(p[2], "EffectsValue"), Text(p[2], "MusicValue") });
        Button(p[2], "Apply", audio.ApplySettingsAudio);
        Button(p[2], "Reset", audio.ResetDefaults);

        // On the options root, which is active at load, so the saved crosshair and HUD apply with every scene.
        MiscellaneousSettings misc = p[3].transform.parent.gameObject.AddComponent<MiscellaneousSettings>();
        // The crosshair preview image lives on the Misc panel itself.
        Image crosshairShow = Image(p[3], "CrosshairPreview");
        // Found by climbing from the Menus object to the canvas, whose UIElements already holds
        // the crosshair and HUD set in MakeHub.
        UIElements ui = menus.GetComponentInParent<UIElements>();
        Set(misc, "crosshair", ui.crosshair, "crosshairShow", crosshairShow,
            "hud", ui.hud, "toggles", new[] { Toggle(p[3], "AutoCrosshair", misc.SetcustomCrosshair) },
            "dropdowns", new[] { Dropdown(p[3], "Crosshair", misc.SetCrosshair, "Hand", "Magic", "Dot") },
            "texts", Enumerable.Range(0, 6).Select(i => (TMP_Text)Text(p[3], "MiscValue" + i)).ToArray());
        string[] miscSliders = { "Red", "Green", "Blue", "Alpha", "CrosshairSize", "HudSize" };
        // Sliders whose names end in "Size" (CrosshairSize, HudSize) range from 0 to 2; the four
        // colour sliders range from 0 to 1.
        Slider[] sliders = miscSliders.Select(n => Slider(p[3], n, null, 0, n.EndsWith("Size") ? 2 : 1)).ToArray();
        // Each listener is registered with its own slider as the argument.
        sliders[0].onValueChanged.AddPersistentListener(misc.SetCrosshairRed, sliders[0]);
        sliders[1].onValueChanged.AddPersistentListener(misc.SetCrosshairGreen, sliders[1]);
        sliders[2].onValueChanged.AddPersistentListener(misc.SetCrosshairBlue, sliders[2]);
        sliders[3].onValueChanged.AddPersistentListener(misc.SetCrosshairAlpha, sliders[3]);
        sliders[4].onValueChanged.AddPersistentListener(misc.SetCrosshairSize, sliders[4]);
        sliders[5].onValueChanged.AddPersistentListener(misc.SetHudSize, sliders[5]);
        // The array is stored only after the listeners are added.
        Host.Set(misc, "sliders", sliders);
        Button(p[3], "Save", misc.SaveMisc);
        Button(p[3], "Default", misc.DefaultMisc);

        // The Controls panel gets only the Keybinding component and its Save and Reset buttons.
        Keybinding keys = p[4].AddComponent<Keybinding>();
        Button(p[4], "Save", keys.SaveKeys);
        Button(p[4], "Reset", keys.ResetBindings);

        // Hands the settings manager back its Look, Audio and Video panel components.
        Set(s, "lookSettings", look, "audioSettings", audio, "videoSettings", video);
    }

    /// <summary>
    /// The quest pointer prefab carries two world-space texts, one for the quest title and one for
    /// its objective.
    /// </summary>
    static GameObject QuestPointerPrefab() => Prefab("QuestPointer", p =>
        Add<QuestPointer>(p, "titleText", WorldText(p, "Title"), "objectiveText", WorldText(p, "Objective")));

    /// <summary>
    /// In each inventory row prefab, the drop button is bound to the ItemController in the same
    /// prefab, made just before it.
    /// </summary>
    static GameObject InventoryItemPrefab() => Prefab("InventoryItem", p =>
    {
        Text(p, "ItemName");
        Obj("ItemIcon", p);
        GameObject description = Obj("Description", p, false);
        Add<ItemDescription>(p, "descriptionObj", description, "text", Text(description, "Text"));
        ItemController controller = p.AddComponent<ItemController>();
        controller.dropButton = Button(p, "DropButton", controller.RemoveItem);
    });
}
