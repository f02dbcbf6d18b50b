/*
 * Drives saving and loading the way a player does, through pause-menu and main-menu clicks, the
 * quicksave and quickload keys and level-exit triggers, then checks both the live game and the
 * files under Data/Saves. Every test begins with NewGame or Launch from World and lets Host run
 * frames after inputs so the game can react before the next lookup. Save files are parsed back
 * into GameData with JsonUtility, and each profile id, such as Quick-Save or Auto-Save, has its
 * own folder.
 */
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests : World
{
    static DataPersistanceManager Saves => MasterpieceSingletons.main.dataPersistanceManager;
    static Inventory Inventory => MasterpieceSingletons.main.inventory;

    /// <summary>
    /// One frame after the click lets the UI react, such as a panel toggling or a popup opening,
    /// before the next Find or assertion.
    /// </summary>
    static void Click(string path)
    {
        Host.Click(Find(path));
        Host.Frame();
    }

    /// <summary>Opens a panel of the pause menu.</summary>
    static void OpenFromPause(string panel)
    {
        Host.Press("UI/Pause");
        Host.Frame();
        Click("PauseMenu/" + panel);
    }

    /// <summary>
    /// Collects one named label from every SaveSlot under the panel's Content in hierarchy order,
    /// so the array follows the order in which slots are listed on screen.
    /// </summary>
    static string[] SlotTexts(string panel, string text)
        => Find(panel + "/Content").GetComponentsInChildren<SaveSlot>().Select(s => s.transform.Find(text).GetComponent<TextMeshProUGUI>().text).ToArray();

    string SaveFile(string profile) => Path.Combine(Data, "Saves", profile, "data.game");

    [Fact]
    public void SaveSlotsAreListedNewestFirstAndOverwriteAndDeleteAskFirst()
    {
        NewGame();
        OpenFromPause("SaveGame");
        Click("SaveGame/NewSave");
        Click("SaveGame/Delete");
        Click("ConfirmationPopup/Confirm");
        Click("SaveGame/Save");
        Host.RunFrames(2);
        // Single fails unless exactly one profile folder exists at this point; its generated name
        // becomes the id for the rest of the test.
        string id = Directory.GetDirectories(Path.Combine(Data, "Saves")).Select(Path.GetFileName).Single();
        Assert.True(File.Exists(Path.Combine(Data, "Saves", id, id + ".png")));
        Host.Press("System/Quicksave");
        Host.RunFrames(2);

        // Clicking the pause-menu button twice toggles the panel off and on, so its list is
        // rebuilt with the quick-save taken since it opened.
        Click("PauseMenu/SaveGame");
        Click("PauseMenu/SaveGame");
        // Newest first: the quick-save, taken second, heads the list, and the manual save after it
        // has an empty ProfileId label.
        Assert.Equal(new[] { "Quick-Save", "" }, SlotTexts("SaveGame", "ProfileId"));
        Assert.NotNull(Find("SaveGame/Content").GetComponentsInChildren<SaveSlot>()[0].transform.Find("Screenshot").GetComponent<Image>().sprite);

        SaveSlot older = Find("SaveGame/Content").GetComponentsInChildren<SaveSlot>()[1];
        // lastUpdated is read from disk before and after overwriting, so only an actual rewrite of
        // the file changes it.
        long before = JsonUtility.FromJson<GameData>(File.ReadAllText(SaveFile(id))).lastUpdated;
        Host.Click(older.gameObject);
        Click("SaveGame/Save");
        Assert.Equal("Do you wish to overwrite the existing save game?", Find("ConfirmationPopup/Text").GetComponent<TextMeshProUGUI>().text);
        Click("ConfirmationPopup/Confirm");
        Assert.NotEqual(before, JsonUtility.FromJson<GameData>(File.ReadAllText(SaveFile(id))).lastUpdated);

        // The slot is found by profile id, not by index, because the overwrite just made it the
        // newest save and so moved it to the top of the list.
        Host.Click(Find("SaveGame/Content").GetComponentsInChildren<SaveSlot>().First(s => s.GetProfileId() == id).gameObject);
        Click("SaveGame/Delete");
        Click("ConfirmationPopup/Cancel");
        Assert.True(File.Exists(SaveFile(id)));
        Host.Click(Find("SaveGame/Content").GetComponentsInChildren<SaveSlot>().First(s => s.GetProfileId() == id).gameObject);
        Click("SaveGame/Delete");
        Click("ConfirmationPopup/Confirm");
        Assert.False(Directory.Exists(Path.Combine(Data, "Saves", id)));
    }

    [Fact]
    public void LoadingASlotBringsBackItsSceneAndState()
    {
        NewGame();
        // Each kind of state the save should carry is changed first: coins, an item, a quest and
        // its step, secrets, the map brief, the player's position and camera rotation.
        Inventory.AddCoin(3);
        Inventory.Add(MasterpieceSingletons.main.itemDatabase.items[1]);
        MasterpieceSingletons.main.gameManager.SetQuest(Game.Quests[1], true);
        // After loading, the quest list is expected to show the first step wrapped in
        // strike-through tags above the next one.
        MasterpieceSingletons.main.gameManager.QuestNextStep("Collect the coins");
        MasterpieceSingletons.main.gameManager.secretsFound = 2;
        MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief = "\nA brief";
        MasterpieceSingletons.main.playerManager.player.transform.position = new Vector3(4, 0, 5);
        MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(10, 30);
        OpenFromPause("SaveGame");
        Click("SaveGame/NewSave");
        Click("SaveGame/Save");
        Click("PauseMenu/SaveGame");

        Host.Click(Find("Options/LoadGame"));
        Click("PauseMenu/LoadGame");
        Host.Click(Find("LoadGame/Content").GetComponentInChildren<SaveSlot>().gameObject);
        Click("LoadGame/Load");
        Host.RunFrames(3);

        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Inventory.coins);
        Assert.Equal(new[] { 1 }, Inventory.items.Select(i => i.id));
        Assert.Contains("<s>Find three coins in the marsh</s>\nBring them to the ferryman", MasterpieceSingletons.main.gameManager.GetQuestList());
        Assert.Equal(2, MasterpieceSingletons.main.gameManager.secretsFound);
        Assert.Equal("\nA brief", MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief);
        Assert.Equal(new Vector3(4, 0, 5), MasterpieceSingletons.main.playerManager.player.transform.position);
        // Host.Get reads the named field yRotation from PlayerLook, which should hold 30, the
        // second RotateCamera argument used before saving.
        Assert.Equal(30f, Host.Get<float>(MasterpieceSingletons.main.playerManager.playerLook, "yRotation"));
    }

    static void QuickSaveAndLoad()
    {
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Host.Press("System/Quickload");
        Host.RunFrames(3);
    }

    [Fact]
    public void DonePartsStayDoneThroughRepeatedSavesAndLoads()
    {
        NewGame();
        GameObject player = MasterpieceSingletons.main.playerManager.player;
        // HoldObject is pressed while facing each of two fixed headings from Game; afterwards the
        // coin is expected taken and HermesDoor unlocked.
        MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(0, Game.CoinHeading);
        Host.Press("Player/HoldObject");
        MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(0, Game.HermesHeading);
        Host.Frame();
        Host.Press("Player/HoldObject");
        Host.TriggerEnter(player, Find("Arrival"));
        Host.TriggerEnter(player, Find("RiverNotice"));
        Host.Frame();

        // Two rounds check that state restored by a load is saved again, so finished parts stay
        // finished on the second load too.
        QuickSaveAndLoad();
        QuickSaveAndLoad();

        Assert.Equal(1, Inventory.coins);
        Assert.False(Find("ForestCoin").activeInHierarchy);
        Assert.False(Find("HermesDoor").GetComponent<Door>().locked);
        Assert.False(Find("Arrival").activeSelf);
        Assert.True(Find("RiverNotice").GetComponent<Notifications>().hit);
        GameData saved = JsonUtility.FromJson<GameData>(File.ReadAllText(SaveFile("Quick-Save")));
        Assert.Contains("arrival", saved.sequencesStarted);
    }

    [Fact]
    public void LoadingAProfileWithoutDataChangesNothing()
    {
        NewGame();
        Inventory.AddCoin(2);
        // Loading a profile that has no file leaves the running game as it was: the two coins
        // stay, HasGameData is false and a log line says why.
        Saves.ChangeSelectedProfileId("missing");
        Saves.LoadGame();
        Assert.Equal(2, Inventory.coins);
        Assert.False(Saves.HasGameData());
        Assert.Contains("log: No save-data was found. New Game needs to be created in order to load game data", Host.Log);
    }

    [Fact]
    public void QuickSaveQuickLoadAndScreenshot()
    {
        NewGame();
        // With no quick-save yet, quickload leaves Forest running; the expected log entry is
        // Unity's build-settings error for the scene it was asked to load.
        Host.Press("System/Quickload");
        Host.RunFrames(3);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Contains("error: Scene '' couldn't be loaded because it has not been added to the build settings", Host.Log);

        Inventory.AddCoin(4);
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Assert.Equal("Saved Game", MasterpieceSingletons.main.uIElements.brief.text);
        Assert.True(File.Exists(SaveFile("Quick-Save")));

        // The ten coins gained after the quick-save are lost on quick-load: 14 before, back to the
        // saved 4.
        Inventory.AddCoin(10);
        Host.Press("System/Quickload");
        Host.RunFrames(3);
        Assert.Equal(4, Inventory.coins);

        Host.Press("System/Screenshot");
        Host.RunFrames(2);
        Assert.Single(Directory.GetFiles(Path.Combine(Data, "Screenshots"), "Screenshot_*.png"));
        Assert.Equal("Screenshot taken", MasterpieceSingletons.main.uIElements.brief.text);
    }

    [Fact]
    public void ChangingTheMapAutoSavesAndRestoresInTheNextScene()
    {
        NewGame();
        Inventory.AddCoin(5);
        Host.TriggerEnter(MasterpieceSingletons.main.playerManager.player, Find("ExitLevelTrigger"));
        // The next map loads once, behind the loading screen, with the game paused.
        Host.RunFrames(3);
        Assert.Equal(("Forest", true, 0f), (SceneManager.GetActiveScene().name, MasterpieceSingletons.main.uIElements.loading_screen.activeSelf, Time.timeScale));
        Host.RunSeconds(1);

        Assert.Equal(("Hades", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Assert.Equal(5, Inventory.coins);
        Assert.Equal(Vector3.zero, MasterpieceSingletons.main.playerManager.player.transform.position);
        // Leaving the level writes the Auto-Save profile, which already names Hades, the scene
        // being entered, with the five coins.
        GameData auto = JsonUtility.FromJson<GameData>(File.ReadAllText(SaveFile("Auto-Save")));
        Assert.Equal("Hades", auto.scene_name);
        Assert.Equal(5, auto.coins);
    }

    /// <summary>On the main menu, deletes the newest slot listed on the Load Game panel.</summary>
    static void DeleteNewestSlot()
    {
        Click("MainMenu/LoadGame");
        Host.Click(Find("LoadGame/Content").GetComponentInChildren<SaveSlot>().gameObject);
        Click("LoadGame/Delete");
        Click("ConfirmationPopup/Confirm");
    }

    [Fact]
    public void DeletingTheNewestSaveLeavesContinueToTheNextOneOrTurnsItOff()
    {
        NewGame();
        Inventory.AddCoin(2);
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Host.TriggerEnter(MasterpieceSingletons.main.playerManager.player, Find("ExitLevelTrigger"));
        Host.RunSeconds(1);

        Launch();
        // The Auto-Save, written last by the level exit, is the newest, so deleting it leaves
        // Continue pointing at the quick-save: Forest with two coins.
        DeleteNewestSlot();
        Assert.False(File.Exists(SaveFile("Auto-Save")));
        Assert.True(Find("MainMenu/Continue").GetComponent<Button>().interactable);
        Click("MainMenu/Continue");
        Host.RunFrames(3);
        Assert.Equal(("Forest", 2), (SceneManager.GetActiveScene().name, Inventory.coins));

        Launch();
        DeleteNewestSlot();
        Assert.False(Find("MainMenu/Continue").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ContinueLoadsTheLatestSaveAndNewGameStartsFresh()
    {
        Launch();
        Assert.False(Find("MainMenu/Continue").GetComponent<Button>().interactable);
        Click("MainMenu/NewGame");
        Host.RunFrames(3);
        Inventory.AddCoin(7);
        Host.TriggerEnter(MasterpieceSingletons.main.playerManager.player, Find("ExitLevelTrigger"));
        Host.RunSeconds(1);

        // The Auto-Save from the level exit makes Continue available on the next Launch, and it
        // resumes in Hades with the seven coins.
        Launch();
        Assert.True(Find("MainMenu/Continue").GetComponent<Button>().interactable);
        Click("MainMenu/Continue");
        Host.RunFrames(3);
        Assert.Equal("Hades", SceneManager.GetActiveScene().name);
        Assert.Equal(7, Inventory.coins);

        Launch();
        Click("MainMenu/NewGame");
        Host.RunFrames(3);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Inventory.coins);
    }
}
