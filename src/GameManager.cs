/*
 * Coordinates per-scene game state: it detects whether the loaded scene has a player, switches
 * between main menu and play, pauses and resumes through the time scale and look control, tracks
 * player health, and runs the notification, quest and scene-loading flows. Notification fills two
 * queues, which StartNotSequence, NextNotification and NextSideQuote drain one entry at a time.
 * The Skip input binds drive a hold-to-skip timer that Update advances. Quests live in a list,
 * with one pointer object per quest while its current objective's scene is loaded, and SaveData
 * and LoadData store and restore them by title and progress. The notification queues are created
 * in Start, so notifications can only be queued after Start has run.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.AI;
using System.Collections;

public class GameManager : MonoBehaviour, IInputBinds, IDataPersistance
{
    /// <summary>
    /// Cached in Start; PlayerLookToggle checks it for null, since a scene may have no player look.
    /// </summary>
    private PlayerLook pl;
    public bool gamePaused;
    public bool isNight;
    [SerializeField] private LayerMask ignorePlayerEnemy, ignorePlayer;
    /// <summary>
    /// Built in Awake from the two serialized masks, so other code can fetch a mask by its string
    /// key.
    /// </summary>
    public Dictionary<string, LayerMask> layers; 
    public delegate void SceneEvent();
    /// <summary>
    /// Raised by both LoadScene overloads just before loading begins.
    /// </summary>
    public static event SceneEvent BeforeLoadScene;
    public bool autoCrosshair;
    /// <summary>
    /// Build indices of scenes without a player; SceneCheck sets playerInScene to false for these.
    /// </summary>
    readonly List<int> nonPlayerScenes = new() { 0, 1, 9 };
    public int currentScene;
    public string currentScene_name;
    public bool playerInScene;
    public bool isMainMenu;
    public int secretsFound;
    /// <summary>
    /// The scale ResumeGame restores. PauseGame writes 0 to Time.timeScale without touching this,
    /// so a SetTimeScale call made during a pause takes effect on resume.
    /// </summary>
    float setTimeScale = 1;
    [Header("Quests")]
    [SerializeField] private List<Quest> questlist;
    /// <summary>
    /// One pointer per quest. QuestNextStep removes and destroys the entry when the quest
    /// completes.
    /// </summary>
    [SerializeField] private Dictionary<Quest, QuestPointer> questPointers;
    [SerializeField] private GameObject questPointer;

    [Header("Notifications")]
    Queue<Notification> quotes;
    Queue<Notification> side_quotes;
    [SerializeField] InputActionReference skipAction, mapBoardAction;
    /// <summary>
    /// When true, the next notification shown replays the panel's opening animation, and Notifice
    /// then clears it.
    /// </summary>
    [HideInInspector] public bool newSequence;
    [HideInInspector] public bool newSideSequence;
    /// <summary>
    /// A single slot: a second instant notification overwrites the first if that one has not been
    /// shown yet.
    /// </summary>
    Notification instant_not;
    bool interrupt;
    Coroutine briefMessage;
    /// <summary>
    /// Track whether each panel is open, so its closing trigger fires only once.
    /// </summary>
    bool not_tab_on;
    bool not_sidetab_on;
    /// <summary>
    /// Hold-to-skip state: not_reset is on while Skip is held, and not_reset_time counts the
    /// seconds held.
    /// </summary>
    bool not_reset;
    float not_reset_time;
    [Header("MainMenu")]
    [SerializeField] GameObject mainMenuCam;
    [SerializeField] Camera mainMenuCam_UI;
    [SerializeField] Animator menuCamAnim;
    [Header("PlayerStats")]
    [SerializeField] float playerHealth = 100, playerMaxHealth = 100;

    /// <summary>
    /// SceneCheck runs first, so currentScene_name and playerInScene are set before any other
    /// component's Start. The quest list and pointer map are replaced with empty ones here, so
    /// their contents come only from SetQuest and LoadData.
    /// </summary>
    private void Awake()
    {
        SceneCheck();
        layers = new Dictionary<string, LayerMask>
        {
            { "ignorePlayerEnemy", ignorePlayerEnemy },
            { "ignorePlayer", ignorePlayer }
        };

        questlist = new List<Quest>();
        questPointers = new Dictionary<Quest, QuestPointer>();
    }
    private void Start()
    {
        // Hides the loading screen that LoadingProgress turns on.
        MasterpieceSingletons.main.uIElements.loading_screen.SetActive(false);
        pl = MasterpieceSingletons.main.playerManager.playerLook;
        if (MasterpieceSingletons.main.uIElements.brief != null && !isMainMenu)
            MasterpieceSingletons.main.uIElements.brief.text = "";

        quotes = new Queue<Notification>();
        side_quotes = new Queue<Notification>();

        if (isMainMenu)
            SetMainMenu();
        else
            MasterpieceSingletons.main.gameCanvas.worldCamera = MasterpieceSingletons.main.playerManager.ui_Camera;
    }
    /// <summary>
    /// Example: a scene with build index 1 is in nonPlayerScenes, so playerInScene is false; index
    /// 2 gives true.
    /// </summary>
    void SceneCheck()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        currentScene_name = SceneManager.GetActiveScene().name;
        if (nonPlayerScenes.Contains(currentScene))
            playerInScene = false;
        else
            playerInScene = true;
    }
    public void SetMainMenu()
    {
        // Set before PlayerLookToggle is called, so that call skips the weapon sway and bob
        // components, which a menu scene has no use for.
        isMainMenu = true;
        SetMainMenuCamera();
        
        MasterpieceSingletons.main.uIElements.mainMenu.SetActive(true);
        if (MasterpieceSingletons.main.uIElements.uiAnim_guide != null)
            MasterpieceSingletons.main.uIElements.uiAnim_guide?.transform.gameObject.SetActive(false);
        if (MasterpieceSingletons.main.uIElements.notAnim != null)
            MasterpieceSingletons.main.uIElements.notAnim?.transform.gameObject.SetActive(false);
        MasterpieceSingletons.main.uIElements.hud.SetActive(false);
        PlayerLookToggle(false, true, true);
    }
    void SetMainMenuCamera()
    {
        if (MasterpieceSingletons.main.playerManager.player != null)
            MasterpieceSingletons.main.playerManager.player.SetActive(false);

        if (MasterpieceSingletons.main.playerManager.cameraHolder != null)
            MasterpieceSingletons.main.playerManager.cameraHolder.SetActive(false);

        mainMenuCam.SetActive(true);
        MasterpieceSingletons.main.gameCanvas.worldCamera = mainMenuCam_UI;

        // Passes the active build index to the animator's SceneIndex parameter.
        menuCamAnim.SetInteger("SceneIndex", SceneManager.GetActiveScene().buildIndex);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    /// <summary>
    /// Look is switched off and the cursor freed before time stops.
    /// </summary>
    public void PauseGame()
    {
        PlayerLookToggle(false, true, true);
        Time.timeScale = 0;
        gamePaused = true;
    }
    /// <summary>
    /// Closes the inventory, map board and brief panels, then restores setTimeScale rather than 1.
    /// </summary>
    public void ResumeGame()
    {
        MasterpieceSingletons.main.uIElements.inventoryTab.SetActive(false);
        MasterpieceSingletons.main.uIElements.mapBoard.SetActive(false);
        MasterpieceSingletons.main.uIElements.briefObj.SetActive(false);
        gamePaused = false;
        PlayerLookToggle(true, true, true);
        Time.timeScale = setTimeScale;
    }
    public void SetTimeScale(float timeScale)
    {
        setTimeScale = timeScale;
    }
    /// <summary>
    /// on = true disables the cursor's visibility and locks it; on = false shows and frees it.
    /// Weapon sway and gun bob change only when a player exists and the main menu is not active.
    /// </summary>
    public void PlayerLookToggle(bool on, bool affectCursor = true, bool affectWeaponMovement = true)
    {
        if (pl != null)
            pl.enabled = on;

        if (affectCursor)
        {
            Cursor.visible = !on;

            if (on)
                Cursor.lockState = CursorLockMode.Locked;
            else
                Cursor.lockState = CursorLockMode.None;
        }
        if(affectWeaponMovement && !isMainMenu && playerInScene)
        {
            MasterpieceSingletons.main.playerManager.weaponSway.enabled = on;
            MasterpieceSingletons.main.playerManager.gunBob.enabled = on;
        }
    }
    public void PlayerMovementToggle(bool on)
    {
        MasterpieceSingletons.main.playerManager.playerMovement.enabled = on;
        // StopActions runs whether movement is being turned on or off.
        MasterpieceSingletons.main.playerManager.playerMovement.StopActions();
        MasterpieceSingletons.main.playerManager.playerMovement.EnableJump(on);
    }
    /// <summary>
    /// Health is capped at the maximum, but not at zero. Example: at 40 health, a change of -20
    /// gives 20: the camera shakes, the damage effect plays and the text turns red. A change of +30
    /// from 40 gives 70, which is white. Healing to a value below 50 stays red, with no shake.
    /// Reaching 0 or less reloads by name through the direct string overload.
    /// </summary>
    public void PlayerHealthChange(float amount)
    {
        playerHealth += amount;

        if (playerHealth > playerMaxHealth)
            playerHealth = playerMaxHealth;

        MasterpieceSingletons.main.uIElements.playerHealth.text = playerHealth.ToString("f0");

        if (playerHealth < 50)
        {
            if (amount < 0)
            {
                MasterpieceSingletons.main.playerManager.camShake.Trauma = 1f;
                MasterpieceSingletons.main.playerManager.cameraHolderElements.damagePart.Play();
            }
            MasterpieceSingletons.main.uIElements.playerHealth.color = Color.red;
            
            if (playerHealth <= 0)
                LoadScene("Forest"); 
        }
        else
            MasterpieceSingletons.main.uIElements.playerHealth.color = Color.white;
    }
    public void SetDaySequence(bool isNight)
    {
        this.isNight = isNight;
    }
    /// <summary>
    /// Hold-to-skip: while Skip is held the timer counts up. From 0.5 s the mask fills by deltaTime
    /// each frame, so it gains about 1 by 1.5 s, when the queue is skipped. Once the timer passes
    /// 1.5 the block stops running until PrepareNotReset resets it.
    /// </summary>
    void Update()
    {
        if(!isMainMenu)
        {
            if (not_reset_time <= 1.5f && not_reset)
            {
                not_reset_time += Time.deltaTime;
                if (not_reset_time >= 0.5f)
                    MasterpieceSingletons.main.uIElements.not_button_mask.fillAmount += Time.deltaTime;

                if (not_reset_time >= 1.5f)
                    SkipNotifications();
            }
        }
    }
    /// <summary>
    /// Only the regular queue is cleared. A pending instant notification still shows, because
    /// interrupt is left set. With nothing left, NextNotification closes the panel.
    /// </summary>
    void SkipNotifications()
    {
        quotes.Clear();
        NextNotification(true);
    }
    /// <summary>
    /// Called with true when Skip starts and false when it is cancelled; cancelling also empties
    /// the fill mask.
    /// </summary>
    void PrepareNotReset(bool on)
    {
        not_reset = on;
        not_reset_time = 0;
        if (!on)
            MasterpieceSingletons.main.uIElements.not_button_mask.fillAmount = 0;
    }
    void SetNotText()
    {
        // Uses the control scheme value, cast to int, as the binding index, so the prompt shows
        // the key or button for the current device.
        MasterpieceSingletons.main.uIElements.notif_nextTxt.text = skipAction.action.GetBindingDisplayString((int)MasterpieceSingletons.main.settingsManager.CheckControllScheme());
    }
    /// <summary>
    /// Every notification is appended to the map board's allBrief log: side entries with their own
    /// color tag, important main ones in yellow, others plain. Side entries are only queued here
    /// and are shown later by StartNotSequence(true) or NextSideQuote.
    /// </summary>
    public void Notification(Notification not, bool sideQuoting = false, Color? color = null, bool instant = false)
    {
        not.color = color ?? Color.white;

        if (sideQuoting)
        {
            MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief += "\n<color=#FF9A00>" + not.text + "</color>";
            side_quotes.Enqueue(not);
            return;
        }

        if (not.importance)
            MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief += "\n<color=yellow>" + not.text + "</color>";
        else
            MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief += "\n" + not.text;

        if (instant) 
        {
            instant_not = not;
            interrupt = true;
        }
        else
            quotes.Enqueue(not);
    }
    /// <summary>
    /// The opening animation plays only at the start of a sequence while the panel is closed. RESET
    /// is triggered first so the notify animation starts from its beginning. Voiced lines get a
    /// pitch drawn from the notification's range.
    /// </summary>
    void Notifice(Notification quo)
    {
        SetNotText();
        MasterpieceSingletons.main.uIElements.notif_txt.text = quo.text;
        MasterpieceSingletons.main.uIElements.notif_txt.color = quo.color;
        if (newSequence && !not_tab_on)
        {
            MasterpieceSingletons.main.uIElements.notAnim.SetTrigger("RESET");
            MasterpieceSingletons.main.uIElements.notAnim.SetTrigger("notify");
            newSequence = false;
            not_tab_on = true;
        }
        if (quo.dabbed)
            MasterpieceSingletons.main.characterVoiceover.StartDabing
                (
                    quo.actor_name, 
                    quo.voiceLineIndex, 
                quo.randomVoiceLine, 
                quo.randomVoiceLine_min, 
                quo.randomVoiceLine_max, 
                quo.randomPitch, 
                UnityEngine.Random.Range(quo.randomPitch_min, quo.randomPitch_max)
                );
    }
    /// <summary>
    /// The side-panel counterpart of Notifice, using the guide text and the side_notify trigger.
    /// </summary>
    void SideQuoting(Notification quo)
    {
        MasterpieceSingletons.main.uIElements.not_guide_txt.text = quo.text;
        MasterpieceSingletons.main.uIElements.not_guide_txt.color = quo.color;
        if (newSideSequence && !not_sidetab_on)
        {
            MasterpieceSingletons.main.uIElements.uiAnim_guide.SetTrigger("RESET");
            MasterpieceSingletons.main.uIElements.uiAnim_guide.SetTrigger("side_notify");
            newSideSequence = false;
            not_sidetab_on = true;
        }
        if (quo.dabbed)
            MasterpieceSingletons.main.characterVoiceover.StartDabing
                (
                    quo.actor_name,
                    quo.voiceLineIndex,
                quo.randomVoiceLine,
                quo.randomVoiceLine_min,
                quo.randomVoiceLine_max,
                quo.randomPitch,
                UnityEngine.Random.Range(quo.randomPitch_min, quo.randomPitch_max)
                );
    }
    /// <summary>
    /// With the queue empty, an open panel is closed; if it is already closed, nothing happens.
    /// </summary>
    public void NextSideQuote()
    {
        if (side_quotes.Count == 0) 
        {
            if (not_sidetab_on)
            {
                MasterpieceSingletons.main.uIElements.uiAnim_guide.SetTrigger("side_denotify");
                not_sidetab_on = false;
                return;
            }
        }
        else
            SideQuoting(side_quotes.Dequeue());
    }
    /// <summary>
    /// rapidReset is true only when the hold timer skipped the queue.
    /// </summary>
    void NextNotification(bool rapidReset)
    {
        if (quotes.Count == 0 && !interrupt)
        {
            if (not_tab_on)
            {
                MasterpieceSingletons.main.uIElements.notAnim.SetTrigger("denotify");
                not_tab_on = false;
                not_reset = false;
            }
        }
        else
            // A pending instant notification comes before the queue, as when a sequence starts.
            StartNotSequence(false, newSequence);

        // After a hold-skip with Skip still held, the timer jumps past 1.5, so Update stops and
        // does not skip again until the next press. A normal press only clears the mask.
        if (rapidReset && not_reset)
            not_reset_time = 1.95f;
        else if(!rapidReset)
            MasterpieceSingletons.main.uIElements.not_button_mask.fillAmount = 0;
    }
    /// <summary>
    /// Starts showing a queue. The default newSequence of true makes the first entry play the
    /// opening animation.
    /// </summary>
    public void StartNotSequence(bool sideQuoting = false, bool newSequence = true)
    {
        if (sideQuoting)
        {
            newSideSequence = newSequence;

            if (side_quotes.Count > 0)
                SideQuoting(side_quotes.Dequeue());
        }
        else
        {
            this.newSequence = newSequence;

            if (interrupt)
            {
                Notifice(instant_not);
                interrupt = false;

            }
            else if (quotes.Count > 0)
                Notifice(quotes.Dequeue());
        }
    }
    /// <summary>
    /// The new text replaces any brief already showing right away.
    /// </summary>
    public void BriefNotification(string textt, float timee)
    {
        MasterpieceSingletons.main.uIElements.brief.text = textt;
        if (briefMessage != null)
            StopCoroutine(briefMessage);
        briefMessage = StartCoroutine(BriefMessage(timee));
    }
    /// <summary>
    /// A newer message stops the earlier timer, so each message is blanked after its own time.
    /// </summary>
    IEnumerator BriefMessage(float timme)
    {
        yield return new WaitForSeconds(timme);
        MasterpieceSingletons.main.uIElements.brief.text = "";
    }

    /// <summary>
    /// Titles act as keys, so a quest already listed is ignored. newQuest resets progress to 0,
    /// while loadUp keeps the progress already set on the quest and forces a new pointer.
    /// </summary>
    public void SetQuest(Quest quest, bool newQuest = false, bool loadUp = false)
    {
        if (IsQuestInList(quest.title))
            return;

        BriefNotification(quest.title, 7);
        questlist.Add(quest);

        if(newQuest)
            quest.progress = 0;

        // A finished quest stays listed, with no objective to set.
        if (quest.progress >= quest.objectives.Length)
            return;

        SetObjective(quest, quest.progress, newQuest, loadUp);
    }
    /// <summary>
    /// A pointer is placed only when the objective's scene is the current scene. Otherwise the
    /// objective's description shows as a brief for its show_time, and any existing pointer is
    /// hidden instead of destroyed.
    /// </summary>
    private void SetObjective(Quest quest, int objective, bool newQuest = false, bool loadUp = false)
    {
        var newObjective = quest.objectives[objective];

        if (newObjective.sceneName == currentScene_name)
            SetPointer(quest, newObjective, newQuest, loadUp);
        else
        {
            BriefNotification(newObjective.description, newObjective.show_time);
            if (questPointers.ContainsKey(quest))
                questPointers[quest].gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// An existing pointer is reused and re-initialized. If there is none, the method calls itself
    /// with newQuest set, which creates one. New and loaded quests get a freshly instantiated
    /// pointer registered under the quest.
    /// </summary>
    private void SetPointer(Quest quest, QuestObjective objective, bool newQuest = false, bool loadUp = false)
    {
        QuestPointer pointer;
        if (!newQuest && !loadUp)
        {
            if (questPointers.ContainsKey(quest))
                pointer = questPointers[quest];
            else
            {
                SetPointer(quest, objective, true);
                return;
            }
        }
        else
        {
            pointer = Instantiate(questPointer).GetComponent<QuestPointer>();
            questPointers.Add(quest, pointer);
        }

        pointer.Initialize(objective, quest.title);
    }
    /// <summary>
    /// Unknown quest names are ignored. setObjective jumps to objectiveIndex, otherwise progress
    /// goes forward by one. Once past the last objective its pointer, if any, is destroyed and
    /// the quest stays listed as finished.
    /// </summary>
    public void QuestNextStep(string questName, int objectiveIndex = 0, bool setObjective = false)
    {
        // Example: a quest with 3 objectives at progress 1 moves to 2 and sets objective 2; from 2
        // it reaches 3 and completes.
        var q = FindQuestInList(questName);
        if (q == null)
        {
            return;
        }

        if (setObjective)
            q.progress = objectiveIndex;
        else
            q.progress++;

        if (q.progress >= q.objectives.Length)
        {
            if (questPointers.Remove(q, out var pointer))
                Destroy(pointer.gameObject);
            BriefNotification(q.title + " COMPLETED!", 5);
            return;
        }

        SetObjective(q, q.progress);
    }
    /// <summary>
    /// Returns the first quest whose title matches, or null when none does.
    /// </summary>
    private Quest FindQuestInList(string questName)
    {
        foreach (var quest in questlist)
        {
            if (quest.title == questName)
                return quest;
        }

        return null;
    }
    private bool IsQuestInList(string q_name)
    {
        foreach(var quest in questlist)
        {
            if (quest.title == q_name)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Finished quests are skipped. For each active quest, earlier objectives are struck through,
    /// the current one is plain and later ones are omitted; objectives with empty descriptions
    /// never appear. Example: at progress 1, objective 0 is struck, 1 is shown and 2 is left out.
    /// Returns an empty string when no quest is active.
    /// </summary>
    public string GetQuestList()
    {
        string text = "";
        for (int i = 0; i < questlist.Count; i++)
        {
            if (questlist[i].progress < questlist[i].objectives.Length)
            {
                text += "\n <b>" + questlist[i].title + "</b>";
                for (int j = 0; j < questlist[i].objectives.Length; j++)
                {
                    if (questlist[i].objectives[j].description != "")
                    {
                        if (j < questlist[i].progress)
                            text += "\n<s>" + questlist[i].objectives[j].description + "</s>";
                        else if (j == questlist[i].progress)
                            text += "\n" + questlist[i].objectives[j].description;
                    }
                }
                text += "\n";
            }
        }
        Debug.Log(text);
        return text;
    }
    /// <summary>
    /// The movement flags are set only when a movement component exists. Passing false for
    /// updatePlayerPosition sets mapChange to true on the persistence manager.
    /// </summary>
    public void LoadScene(string scene_name, bool updatePlayerPosition = true)
    {
        if(MasterpieceSingletons.main.playerManager.playerMovement != null)
        {
            MasterpieceSingletons.main.playerManager.playerMovement.updatePlayerPos = updatePlayerPosition;
            MasterpieceSingletons.main.dataPersistanceManager.mapChange = !updatePlayerPosition;
        }

        BeforeLoadScene?.Invoke();

        SceneManager.LoadScene(scene_name);
    }
    /// <summary>
    /// Unlike the string overload, this loads through the async progress loader, behind the loading
    /// screen.
    /// </summary>
    public void LoadScene(int scene_index, bool updatePlayerPosition = true)
    {
        if(MasterpieceSingletons.main.playerManager.playerMovement != null)
        {
            MasterpieceSingletons.main.playerManager.playerMovement.updatePlayerPos = updatePlayerPosition;
            MasterpieceSingletons.main.dataPersistanceManager.mapChange = !updatePlayerPosition;
        }

        BeforeLoadScene?.Invoke();
        StartCoroutine(LoadingProgress(null, scene_index));
    }
    /// <summary>
    /// LoadScene(int) passes a null name, so the index branch is taken.
    /// </summary>
    IEnumerator LoadingProgress(string sceneName, int sceneIndex)
    {
        MasterpieceSingletons.main.uIElements.loading_bar.value = 0;
        MasterpieceSingletons.main.uIElements.loading_screen.SetActive(true);

        AsyncOperation asyncOperation;

        if (sceneName != null)
            asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        else
            asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);

        // Activation is held back so the bar can be drawn before the scene switches.
        asyncOperation.allowSceneActivation = false;

        float progress = 0f;
        while (asyncOperation.isDone == false)
        {
            PauseGame();
            // The bar moves toward the load progress by at most the unscaled frame time. Unscaled
            // time is used because the time scale is 0 during PauseGame.
            progress = Mathf.MoveTowards(progress, asyncOperation.progress, Time.unscaledDeltaTime);
            MasterpieceSingletons.main.uIElements.loading_bar.value = progress;
            // Unity's async progress stops at 0.9 while activation is held, so 0.9 is where the
            // bar is filled and activation allowed.
            if (progress >= 0.9f)
            {
                MasterpieceSingletons.main.uIElements.loading_bar.value = 1;
                asyncOperation.allowSceneActivation = true;
            }
            yield return null;
            // The game is paused before each frame's wait and resumed after it.
            ResumeGame();
        }
    }
    public void TakeScreenShot(string saveslotId = null)
    {
        // No screenshots are taken on the main menu.
        if (isMainMenu)
            return;

        StartCoroutine(ScreenShot(saveslotId));
    }
    IEnumerator ScreenShot(string saveSlotId = null)
    {
        // The UI canvas is hidden and the frame is read only after it finishes rendering, so the
        // UI is left out of the image.
        MasterpieceSingletons.main.gameCanvas.rootCanvas.enabled = false;

        yield return new WaitForEndOfFrame();

        Texture2D screenshot;
        if (saveSlotId == null)
        {
            screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        }
        else 
        {
            // Save-slot shots are a square of Screen.height on each side, read from the
            // bottom-left corner. For example, on a 1920×1080 screen this is the left 1080×1080
            // area.
            screenshot = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.height, Screen.height), 0, 0);
        }

        screenshot.Apply();

        byte[] bytes = screenshot.EncodeToPNG();

        string fileName;
        string path;
        if (saveSlotId == null)
        {
            // Free screenshots are named by timestamp in a Screenshots folder; save-slot shots go
            // to Saves/<id>/<id>.png.
            fileName = "Screenshot_" + DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss") + ".png";
            path = System.IO.Path.Combine(Application.persistentDataPath, "Screenshots/");
        }
        else
        {
            fileName = saveSlotId + ".png";
            path = System.IO.Path.Combine(Application.persistentDataPath, "Saves/", saveSlotId +"/");
        }

        if (!System.IO.Directory.Exists(path))
        { 
            System.IO.Directory.CreateDirectory(path);
        }

        System.IO.File.WriteAllBytes(path + fileName, bytes);

        // The texture is only needed for encoding, so it is destroyed once the bytes are written.
        Destroy(screenshot);

        MasterpieceSingletons.main.gameCanvas.rootCanvas.enabled = true;

        // Only free screenshots show a confirmation brief.
        if(saveSlotId == null)
            MasterpieceSingletons.main.gameManager.BriefNotification("Screenshot taken", 2);
    }
    /// <summary>
    /// Skip starts the hold timer when pressed, shows the next notification when performed, and
    /// stops the timer when released.
    /// </summary>
    public void RefreshBinds(PlayerControlls controlls)
    {
        controlls.Player.Skip.performed += (x) => { NextNotification(false); };
        controlls.Player.Skip.started += (x) => { PrepareNotReset(true); };
        controlls.Player.Skip.canceled += (x) => { PrepareNotReset(false); };
    }
    /// <summary>
    /// Each saved title is looked up in the quest database. Its progress is set first, so SetQuest
    /// with loadUp keeps that progress and creates a fresh pointer. Entries are read by the same
    /// index keys SaveData writes.
    /// </summary>
    public void LoadData(GameData data)
    {
        secretsFound = data.secretsFound;
        for (int i = 0; i < data.quests.Count; i++)
        {
            Quest quest = MasterpieceSingletons.main.questDatabase.FindByTitle(data.quests[i]);
            quest.progress = data.quests_progress[i];

            SetQuest(quest, false, true);
        }
    }
    /// <summary>
    /// Stores each quest's title and progress under the same index, plus the active scene name.
    /// </summary>
    public void SaveData(GameData data)
    {
        data.secretsFound = secretsFound;
        for (int i = 0; i < questlist.Count; i++)
        {
            data.quests.Add(i, questlist[i].title);
            data.quests_progress.Add(i, questlist[i].progress);
        }

        data.scene_name = SceneManager.GetActiveScene().name;
    }
}
