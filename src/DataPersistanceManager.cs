/*
 * Saves and loads the game to per-profile files through a FileDataHandler, and keeps settings,
 * input rebinds and save-slot screenshots as their own files under the persistent data path. On a
 * save, a GameData is handed to every IDataPersistance object in the scene to fill, then stamped
 * with the profile id and time and written. On a load, the GameData that was read is pushed back
 * into those objects. Across scene changes a temp file carries the selected profile id and the
 * map-change and main-menu flags: it is written before a scene loads, then read and deleted after,
 * and it decides what the new scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;
using System.Linq;
using UnityEngine.InputSystem;
using Items;

public class DataPersistanceManager : MonoBehaviour, IInputBinds {

    [Header("File Storage Config")]
    [SerializeField] private string fileName;
    [SerializeField] private bool useEncryption;
    /// <summary>
    /// Profile id used as the key for every game save and load; it is set by the main menu, a slot
    /// pick, the temp file or the quick and auto slots.
    /// </summary>
    private string selectedProfileId = "";


    /// <summary>
    /// Created in Awake; every game load, save, delete and profile query goes through it.
    /// </summary>
    private FileDataHandler dataHandler;

    private GameData gameData;
    /// <summary>
    /// Refilled on each scene load and before each save, inactive objects included.
    /// </summary>
    private List<IDataPersistance> dataPersistanceObjects;

    [SerializeField] private bool initializeDataIfNull = false;
    [SerializeField] private bool disableDataPersistance = false;
    [SerializeField] private bool overrideSelectedProfileId = false;
    [SerializeField] private string testSelectedProfileId = "test";

    /// <summary>
    /// If this is true when a scene change starts, the state is auto-saved first and the next scene
    /// loads from the Auto-Save slot.
    /// </summary>
    public bool mapChange = false;
    /// <summary>
    /// Copied into the temp file so that the next loaded scene only reads the save and switches to
    /// the main menu.
    /// </summary>
    private bool setMainMenu = false;


    private void Awake(){
        dataHandler = new FileDataHandler(Application.persistentDataPath, fileName, useEncryption);
        if (disableDataPersistance) {
            Debug.LogWarning("Data Persistance is disabled! Game will no save");
        }

    }

    public void NewGame(){
        gameData = new GameData();
        
    }

    public SettingsData NewSettings() {
        return new SettingsData();
    }

    public void LoadGame(){
        if(disableDataPersistance){
            return;
        }
        // Null when the selected profile has no save; with initializeDataIfNull a blank GameData
        // is pushed to the scene instead.
        this.gameData = this.dataHandler.Load(this.selectedProfileId);

        if(gameData == null){
            if (initializeDataIfNull){
                NewGame();
            }else {
                Debug.Log("No save-data was found. New Game needs to be created in order to load game data");
                return;
            }
        }
        // push all loaded data to script that needs it
        foreach (IDataPersistance dataPersistanceObj in dataPersistanceObjects) {
            dataPersistanceObj.LoadData(gameData);
        }
        // Refreshes the controls after loading, since loaded data can change them.
        if (MasterpieceSingletons.main.settingsManager != null) {
            MasterpieceSingletons.main.settingsManager.RefreshControllScript();
        }
    }

    public SettingsData LoadSettings() {
        string path = Path.Combine(Application.persistentDataPath, "Settings/", "Config.config");
        // With no settings file yet, one is written from the settings manager's current data, or
        // from defaults, so the read below always finds a file.
        if (!File.Exists(path)) {
            if (MasterpieceSingletons.main.settingsManager.sd != null) {
                SaveSettings(MasterpieceSingletons.main.settingsManager.sd);
            }
            else { 
                SaveSettings(NewSettings()); 
            }
        }
        string fileContents;
        using (StreamReader reader = File.OpenText(path)) {
            fileContents = reader.ReadToEnd();
            reader.Close();
        }

        return JsonUtility.FromJson<SettingsData>(fileContents);
    }

    /// <summary>
    /// Overwrites the settings file with defaults and returns them as read back from disk.
    /// </summary>
    public SettingsData ResetDefaultSettings() {
        SaveSettings(NewSettings());
        return LoadSettings();
    }

    public Sprite LoadSaveSlotImage(string id) {
        string screenshotFileName = id + ".png";
        // Screenshots are kept at Saves/<id>/<id>.png; a slot without one yields null.
        string path = Path.Combine(Application.persistentDataPath, "Saves/", id + "/", screenshotFileName);
        if (!File.Exists(path)) {
            return null;
        }
        byte[] imageData = System.IO.File.ReadAllBytes(path);

        // Create a Texture2D and load the image data
        Texture2D texture = new Texture2D(150, 150,TextureFormat.RGB24, false);
        // LoadImage resizes the texture to the PNG's own size, so the sprite rect below covers the
        // whole image and not 150x150.
        texture.LoadImage(imageData);
        texture.Apply();

        // Create a Sprite using the loaded Texture2D
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
    }

    public void SaveSettings(SettingsData settings_data) {
        string path = Path.Combine(Application.persistentDataPath, "Settings/", "Config.config");
        // Only the Settings folder has to exist; CreateText below then creates or overwrites the
        // file.
        if (!File.Exists(path)) {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        string dataToStore = JsonUtility.ToJson(settings_data, true);

        using (StreamWriter writer = File.CreateText(path)) {
            writer.Write(dataToStore);
            writer.Close();
        }
    }


    public void SaveGame(){
        if(disableDataPersistance){
            return;
        }
        // Nothing is written until NewGame or a load has produced a GameData.
        if(this.gameData == null){
            Debug.Log("No data was found. New Game needs to be created in order to save game data");
            return;
        }
        this.gameData.id = selectedProfileId;
        // Searched again here so that objects spawned since the scene loaded also write their
        // part.
        this.dataPersistanceObjects = FindAllDataPersistanceObjects();


        // pass the data tto other scripts so they can update it
        foreach (IDataPersistance dataPersistanceObj in dataPersistanceObjects) {
            dataPersistanceObj.SaveData(gameData);
        }
        // Stored as DateTime.ToBinary; SaveSlotsMenu sorts slots by this value, newest first.
        gameData.lastUpdated = DateTime.Now.ToBinary();

        //save that data to a file using the data handler
        
        dataHandler.Save(gameData, selectedProfileId);
    }

    public bool HasGameData() {
        return gameData != null;
    }

    /// <summary>
    /// NewGame drops the loaded data first, so the file holds only what the scene objects write in
    /// SaveData. A null slotId saves to a new GUID profile, and that profile stays selected
    /// afterwards.
    /// </summary>
    public void SaveToSpecificSlot(string slotId, bool takeScreenshot = true) {
        NewGame(); // teh gamedata

        string profileToSaveTo = slotId == null ? System.Guid.NewGuid().ToString() : slotId;

        ChangeSelectedProfileId(profileToSaveTo); // new save slot

        // Only the two fixed slots set show_id, which marks them apart from GUID-named slots.
        if (profileToSaveTo == "Quick-Save" || profileToSaveTo == "Auto-Save") {
            gameData.show_id = true;
        }


        SaveGame(); // save it


        if (takeScreenshot) {
            // gameData.id equals profileToSaveTo here, so the screenshot matches the path
            // LoadSaveSlotImage reads.
            MasterpieceSingletons.main.gameManager.TakeScreenShot(gameData.id);
        }

    }

    public GameData GetCurrentGameData() { 
        return this.gameData;
    }

    public void ChangeSelectedProfileId(string newProfileId, bool currentData = false) { // set the profile id that we want to use when saving and loading
        // With currentData the argument is ignored and the loaded GameData's own id is selected
        // again.
        if (currentData) {
            selectedProfileId = gameData.id;
            return;
        }
        this.selectedProfileId = newProfileId;
    }

    public void DeleteProfileData(string profileId) {
        dataHandler.Delete(profileId);
        // Only on the main menu is the selection moved to the most recently updated remaining
        // profile, and its data read, as LoadDataFromTemp reads it there.
        if (MasterpieceSingletons.main.gameManager.isMainMenu) {
            this.InitializeSelectedProfileId();
            this.gameData = dataHandler.Load(selectedProfileId);
        }
    }

    private void InitializeSelectedProfileId() {
        selectedProfileId = dataHandler.GetMostRecentlyUpdatedProfileId();

        // The test id replaces the most recently updated profile whenever the override is on.
        if (overrideSelectedProfileId) {
            this.selectedProfileId = testSelectedProfileId;
            Debug.LogWarning("Overrode selected profile id with: " + testSelectedProfileId);
        }
    }

    public string GetLoadableSceneFromProfileId(string profileId, bool continueProfileId) {
        // Continue ignores profileId and uses the currently selected profile.
        if (continueProfileId) {
            return dataHandler.GetLoadableSceneFromProfileId(selectedProfileId);
        }
        return dataHandler.GetLoadableSceneFromProfileId(profileId);
    }


    private List<IDataPersistance> FindAllDataPersistanceObjects() { 
        
        
        // Passing true also finds components on inactive objects; the interface filter keeps only
        // save participants.
        return new List<IDataPersistance>(FindObjectsOfType<MonoBehaviour>(true).OfType<IDataPersistance>());
        
        
        
    }

    public Dictionary<string, GameData> GetAllProfilesGameData() {
        return dataHandler.LoadAllProfiles();
    }


    private void QuickSaveGame() {
        SaveToSpecificSlot("Quick-Save");
        MasterpieceSingletons.main.gameManager.BriefNotification("Saved Game", 1);
    }


    /// <summary>
    /// Selects Quick-Save and records it in the temp file; after the slot's scene loads,
    /// LoadDataFromTemp reads that id and loads the data.
    /// </summary>
    private void QuickLoadGame() {
        ChangeSelectedProfileId("Quick-Save");
        SaveDataToTemp();
        MasterpieceSingletons.main.gameManager.LoadScene(GetLoadableSceneFromProfileId("Quick-Save", false));
        
    }
    public void AutoSaveGame() {
        // Auto-saves skip the screenshot.
        SaveToSpecificSlot("Auto-Save", false);
    }

    private void AutoLoadGame() {
        ChangeSelectedProfileId("Auto-Save");
        LoadGame();
    }

    public void SaveRebinds() {
        InputActionAsset current_input_settings = MasterpieceSingletons.main.settingsManager.playerInput.actions;
        string rebindsData;
        // Without an action asset nothing is written and any earlier rebind file is kept.
        if (current_input_settings == null) {
            Debug.LogError("Couldnt find current InputActionAsset!");
            return;
        }
        rebindsData = current_input_settings.SaveBindingOverridesAsJson();

        string fileName = "Controlls.config";

        string path = Path.Combine(Application.persistentDataPath, "Settings/");
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }

        using (StreamWriter writer = File.CreateText(Path.Combine(path, fileName))) {
            writer.Write(rebindsData);
            writer.Close();
        }
    }

    /// <summary>
    /// Applies the same override JSON to both the asset and the PlayerControlls instance so they
    /// agree; a missing or empty file leaves current bindings as they are.
    /// </summary>
    public void LoadRebinds(InputActionAsset inputActions, PlayerControlls controlls) {
        string fileName = "Controlls.config";

        string path = Path.Combine(Application.persistentDataPath, "Settings/");
        if (!File.Exists(Path.Combine(path, fileName))) {
            return;
        }

        string rebindsData;
        using (StreamReader reader = File.OpenText(Path.Combine(path, fileName))) {
            rebindsData = reader.ReadToEnd();
            reader.Close();
        }
        if (rebindsData != null && rebindsData != "") {
            inputActions.LoadBindingOverridesFromJson(rebindsData);
            controlls.LoadBindingOverridesFromJson(rebindsData);
        }
    }

    public void DeleteRebinds() {
        string path = Path.Combine(Application.persistentDataPath, "Settings/", "Controlls.config");
        if (File.Exists(path)) {
            File.Delete(path);
        }
    }


    public void SetMainMenuOnLoad(bool yes) {
        setMainMenu = yes;
    }


    /// <summary>
    /// With delete true the file is removed after reading, so one temp record is applied to only
    /// one scene load.
    /// </summary>
    TemporaryData GetTemporaryData(bool delete) {
        string path = Path.Combine(Application.persistentDataPath, "TempProcess.txt");
        if (!File.Exists(path)) {
            return null;
        }

        string fileContents;
        using (StreamReader reader = File.OpenText(path)) {
            fileContents = reader.ReadToEnd();
            reader.Close();
        }
        TemporaryData loadedData = JsonUtility.FromJson<TemporaryData>(fileContents);
        if (delete) {
            File.Delete(path);
        }
        return loadedData;
    }



    void WriteTemporaryData(TemporaryData temp) {

        // Always overwritten with the current selection, whatever the caller put there.
        temp.currently_selected_gd = selectedProfileId;
        string path = Application.persistentDataPath;
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        string fileName = "TempProcess.txt";
        using (StreamWriter writer = File.CreateText(Path.Combine(path, fileName))) {
            writer.Write(JsonUtility.ToJson(temp, true));
            writer.Close();
        }
    }

    public void SaveDataToTemp() {
        TemporaryData temp = new TemporaryData();
        temp.mapChange = mapChange;
        temp.currently_selected_gd = selectedProfileId;
        temp.setMainMenu = setMainMenu;
        print(selectedProfileId + "SAVED");

        // Written before AutoSaveGame switches the selection to Auto-Save, so the file keeps the
        // profile that was selected beforehand.
        WriteTemporaryData(temp);

        if (mapChange) {
            AutoSaveGame();
        }
    }

    public void LoadDataFromTemp() {
        TemporaryData temp = GetTemporaryData(true);

        if(temp == null) { // just dont do it
            return;
        }

        selectedProfileId = temp.currently_selected_gd;

        // Going to the main menu only reads the selected profile's data, so that Continue knows it
        // is there; nothing is pushed to the scene.
        if (temp.setMainMenu) {
            this.gameData = dataHandler.Load(selectedProfileId);
            MasterpieceSingletons.main.gameManager.SetMainMenu();
            return;
        }

        
        // After a map change the scene takes its state from the auto-save made just before
        // leaving, then saves it again under Auto-Save.
        if (temp.mapChange) {
            AutoLoadGame();
            AutoSaveGame();
            return;
        }

        // Otherwise the profile recorded in the temp file is loaded normally.
        LoadGame();

    }
    private void OnEnable() {
        SceneManager.sceneLoaded += OnSceneLoaded;
        GameManager.BeforeLoadScene += OnBeforeSceneLoad;

        // On the main menu the most recent profile is preselected for Continue.
        if(SceneManager.GetActiveScene().name == "MainMenu") {
            InitializeSelectedProfileId();
        }

    }


    private void OnDisable() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        GameManager.BeforeLoadScene -= OnBeforeSceneLoad;
    }


    public void OnSceneLoaded(Scene scene, LoadSceneMode mode) {

        // Rebuilt first so that LoadDataFromTemp pushes data into the new scene's objects and not
        // the old ones.
        this.dataPersistanceObjects = FindAllDataPersistanceObjects();


        LoadDataFromTemp();

        MasterpieceSingletons.main.settingsManager.RefreshControllScript();
        

    }

    private void OnBeforeSceneLoad() {
        SaveDataToTemp();
    }


    //player controlls refresh
    public void RefreshBinds(PlayerControlls c) {
        // Each call adds new handlers to these actions.
        c.System.Quicksave.performed += x => QuickSaveGame();
        c.System.Quickload.performed += x => QuickLoadGame();
        c.System.Screenshot.performed += x => MasterpieceSingletons.main.gameManager?.TakeScreenShot();
    }
}
