/*
 * Drives the Forest story through the StandIn host and checks what the UI, the game manager and
 * scene objects show after each step. Each test starts with NewGame from World, then feeds trigger
 * contacts, input actions, clicks and elapsed time. The static properties read state from
 * MasterpieceSingletons.main at the moment they are evaluated. Touch, Press and UseAt each call
 * the host's frame methods before returning, so the assertions after them run after those calls.
 * Some tests quicksave and quickload mid-run and then check that passed lines and quests keep
 * their state.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Notifications, brief messages, voice-over, quests, the map board and the journal, driven in the
/// Forest's story as the player meets it.
/// </summary>
public class StoryTests : World
{
    static GameManager Manager => MasterpieceSingletons.main.gameManager;
    static UIElements UI => MasterpieceSingletons.main.uIElements;
    static string Shown => UI.notif_txt.text;
    /// <summary>
    /// LastOrDefault gives null when no trigger has fired yet, so comparing it with "denotify"
    /// fails the assertion instead of throwing on an empty list.
    /// </summary>
    static string LastTab => UI.notAnim.triggersFired.LastOrDefault();

    static void Touch(string a, string b)
    {
        // The first path names the object that enters and the second the trigger it enters, as in
        // Touch("Ring", "RingPost") or Touch("StoryHerb1", "StoryCauldron").
        Host.TriggerEnter(Find(a), Find(b));
        Host.Frame();
    }

    static void Press(string action)
    {
        Host.Press(action);
        Host.Frame();
    }

    /// <summary>The player stands at a stop of the story path and uses what is ahead.</summary>
    static void Use(int stop) => UseAt(Game.StoryStops[stop], 0);

    /// <summary>The player stands on a spot, turns to a heading and uses what is ahead.</summary>
    static void UseAt(Vector3 spot, float heading)
    {
        Find("Player").transform.position = spot;
        MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(0, heading);
        Host.RunFrames(2);
        Press("Player/HoldObject");
    }

    [Fact]
    public void NotificationsShowInTurnAndSkipGoesOnOrSkipsTheRest()
    {
        NewGame();
        // A Skip with nothing queued must fire no notification trigger at all.
        Press("Player/Skip");
        Assert.Empty(UI.notAnim.triggersFired);

        Touch("Player", "RiverNotice");
        Assert.Equal("The river of souls runs beneath these woods.", Shown);
        Assert.Equal(Color.white, UI.notif_txt.color);
        Assert.Equal("Enter", UI.notif_nextTxt.text);
        Assert.Equal("notify", LastTab);
        // An instant line that comes with the queue empty shows on the next Skip.
        Manager.Notification(new Notification { text = "Behind you!" }, instant: true);
        Press("Player/Skip");
        Assert.Equal("Behind you!", Shown);
        // With the queue empty, this Skip hides the panel.
        Press("Player/Skip");
        Assert.Equal("denotify", LastTab);
        // A RiverNotice line that has already been shown adds nothing when touched again, so the
        // last tab stays denotify.
        Touch("Player", "RiverNotice");
        Assert.Equal("denotify", LastTab);

        // Switching to the gamepad scheme changes the prompt label from Enter to Button North.
        Host.SetControlScheme("Gamepad");
        Touch("Player", "Arrival");
        Assert.Equal("Where am I? Even the trees here grow from ash.", Shown);
        Assert.Equal("Button North", UI.notif_nextTxt.text);
        // After a 1.6 second hold and release, the panel ends hidden with the hold mask fill back
        // at 0, while notif_txt still holds the last line written, the Hermes-blue one.
        Host.Hold("Player/Skip");
        Host.RunSeconds(1.6f);
        Host.Release("Player/Skip");
        Host.Frame();
        Assert.Equal("Psst! Over here, little soul.", Shown);
        Assert.Equal(Game.HermesBlue, UI.notif_txt.color);
        Assert.Equal("denotify", LastTab);
        Assert.Equal(0, UI.not_button_mask.fillAmount);

        // The guide prompt names the gamepad button, fires side_notify on its own animator and
        // leaves the notification text as it was; using HoldObject then fires side_denotify.
        Touch("Player", "GrabGuide");
        Assert.Equal("Press <color=yellow><b>\"Button West\"</b></color=yellow> to pick things up", UI.not_guide_txt.text);
        Assert.Equal("side_notify", UI.uiAnim_guide.triggersFired.Last());
        Assert.Equal("Psst! Over here, little soul.", Shown);
        Press("Player/HoldObject");
        Assert.Equal("side_denotify", UI.uiAnim_guide.triggersFired.Last());
    }

    [Fact]
    public void PassedNotificationsAndSequencesStayPassedAfterALoad()
    {
        NewGame();
        Touch("Player", "RiverNotice");
        Touch("Player", "Arrival");
        // Four Skip presses pass the lines queued by the two triggers before the quicksave.
        for (int i = 0; i < 4; i++) Press("Player/Skip");
        Press("System/Quicksave");
        Press("System/Quickload");
        Host.RunFrames(5);

        // After the load, RiverNotice fires no trigger, Arrival stays inactive and the brief log
        // still holds the river line, prefixed with a newline.
        Touch("Player", "RiverNotice");
        Assert.False(Find("Arrival").activeSelf);
        Assert.Empty(UI.notAnim.triggersFired);
        Assert.Contains("\nThe river of souls runs beneath these woods.", UI.mapBoardSystem.allBrief);
    }

    [Fact]
    public void UsedThingsRingCauldronAndBarrelsQueueTheirLines()
    {
        NewGame();
        Use(2);
        Assert.Equal("Hermit: Another lost one.", Shown);
        Assert.Equal(Color.green, UI.notif_txt.color);
        // The hermit reports itself not interactable while its lines are on screen; after the
        // extra HoldObject press, one Skip moves on to the second line.
        Assert.False(Find("Hermit").GetComponent<Sequence_Interact>().Interactable());
        Press("Player/HoldObject");
        Press("Player/Skip");
        Assert.Equal("Hermit: The ferryman takes coins, not excuses.", Shown);
        Press("Player/Skip");
        Assert.Equal("denotify", LastTab);

        Use(1);
        // The letter's line is checked 0.3 seconds after use, by which time the seal is hidden and
        // the dust is playing; a second use leaves the panel hidden.
        Host.RunSeconds(0.3f);
        Assert.StartsWith("A letter:", Shown);
        Assert.False(Find("OldLetter/Seal").activeSelf);
        Assert.True(Find("OldLetter/Dust").GetComponent<ParticleSystem>().isPlaying);
        Press("Player/Skip");
        Use(1);
        Host.RunSeconds(0.3f);
        Assert.Equal("denotify", LastTab);

        // Landing the ring shows its line, appends it in yellow to the brief log and removes the
        // Ring object, so GameObject.Find returns null.
        Touch("Ring", "RingPost");
        Assert.Equal("Ringer! Right over the post.", Shown);
        Assert.EndsWith("\n<color=yellow>Ringer! Right over the post.</color>", UI.mapBoardSystem.allBrief);
        Assert.Null(GameObject.Find("Ring"));

        // The first two herbs leave the shown text unchanged; only the third finishes the mixture
        // and swaps the brew's material.
        Touch("StoryHerb1", "StoryCauldron");
        Touch("StoryHerb2", "StoryCauldron");
        Assert.Equal("Ringer! Right over the post.", Shown);
        Touch("StoryHerb3", "StoryCauldron");
        Assert.Equal("Mixture seems to be done, what will I carry it in?", Shown);
        // StartsWith is used because Unity names an instanced material with an added " (Instance)"
        // suffix.
        Assert.StartsWith("golden water", Find("StoryCauldron/StoryBrew").GetComponent<MeshRenderer>().material.name);

        Host.RunSeconds(6);
        Touch("CaveBarrel1", "Pond");
        // Either of the two barrel lines is accepted.
        Assert.Contains(Shown, new[] { "Splash! One barrel less.", "Into the pond it goes." });
    }

    [Fact]
    public void BriefMessagesShowForTheirTimeAndSecretsCountOnce()
    {
        NewGame();
        Touch("Player", "GroveBrief");
        Assert.Equal("The Ashen Grove", UI.brief.text);
        // Three seconds later the brief text is empty again.
        Host.RunSeconds(3);
        Assert.Equal("", UI.brief.text);

        Touch("Player", "HiddenHollow");
        // Entering the hollow twice still counts one secret.
        Touch("Player", "HiddenHollow");
        Assert.Equal("Secret area found!", UI.brief.text);
        Assert.Equal(1, Manager.secretsFound);
    }

    [Fact]
    public void DubbedLinesPlayTheirActorsVoiceFixedOrRandomAtARandomPitch()
    {
        NewGame();
        AudioSource voice = Find("Hermes").GetComponent<AudioSource>();
        Touch("Player", "Arrival");
        Assert.False(voice.isPlaying);

        Press("Player/Skip");
        Assert.Equal("Hermes line 1", voice.clip.name);
        Assert.Equal(1f, voice.pitch);
        Assert.True(voice.isPlaying);

        Press("Player/Skip");
        Assert.StartsWith("Hermes line ", voice.clip.name);
        Assert.InRange(voice.pitch, 0.8f, 1.2f);
        Assert.True(voice.isPlaying);
        // After 2.1 seconds the clip has stopped and the pitch is back at 1.
        Host.RunSeconds(2.1f);
        Assert.False(voice.isPlaying);
        Assert.Equal(1f, voice.pitch);
    }

    [Fact]
    public void TheCoinQuestIsSetMovedOnByTheGateAndCompletedByTheBarrels()
    {
        NewGame();
        Touch("Player", "CoinQuest");
        Touch("Player", "CoinTalk1");
        Assert.Equal("Three coins for the ferryman, that is the toll.", Shown);
        // The quest is checked after twelve seconds, in the brief and in the QuestPointer's title
        // and objective.
        Host.RunSeconds(12);
        Assert.Equal("Collect the coins", UI.brief.text);
        QuestPointer pointer = Object.FindObjectOfType<QuestPointer>();
        Assert.Equal("Collect the coins", pointer.transform.Find("Title").GetComponent<TMPro.TextMeshPro>().text);
        TMPro.TextMeshPro objective = pointer.transform.Find("Objective").GetComponent<TMPro.TextMeshPro>();
        Assert.Equal("Find three coins in the marsh", objective.text);

        // Using stop 0 opens the gate and moves the objective on to its second step.
        Use(0);
        Assert.True(Find("QuestGate").GetComponent<Animator>().GetBool("open"));
        Assert.Equal("Bring them to the ferryman", objective.text);

        Host.RunSeconds(6);
        // Both barrels leaving BarrelCave complete the quest: the pointer is removed, the
        // ferryman's map becomes openable and FerrymanTalk activates; five seconds later the quest
        // list is empty.
        Host.TriggerExit(Find("CaveBarrel1"), Find("BarrelCave"));
        Host.TriggerExit(Find("CaveBarrel2"), Find("BarrelCave"));
        Host.Frame();
        Assert.Equal("Collect the coins COMPLETED!", UI.brief.text);
        Assert.Null(Object.FindObjectOfType<QuestPointer>());
        Assert.True(Find("CaveFerryman").GetComponent<Charon>().openableMap);
        Assert.True(Find("FerrymanTalk").activeSelf);
        Host.RunSeconds(5);
        Assert.Equal("", Manager.GetQuestList());

        // Saved finished, it comes back finished and the game goes on.
        Press("System/Quicksave");
        Press("System/Quickload");
        Host.RunFrames(3);
        Assert.Empty(Host.Exceptions);
        // Host.Get reads the private questlist; a finished quest has progress equal to its
        // objective count, here two objectives and progress 2.
        Quest coins = Host.Get<List<Quest>>(Manager, "questlist").Single(q => q.title == "Collect the coins");
        Assert.Equal(coins.objectives.Length, coins.progress);
        // Moving and pausing after the load check that input still works.
        Host.Hold("Player/Move", new Vector2(0, 1));
        Host.RunFrames(10);
        Assert.True(Find("Player").GetComponent<Rigidbody>().velocity.magnitude > 1);
        Press("UI/Pause");
        Assert.True(Find("PauseMenu").activeSelf);
    }

    [Fact]
    public void QuestRulesNewStageUnknownNamesAndAQuestWithoutPointer()
    {
        NewGame();
        Touch("Player", "CoinQuest");
        Host.RunSeconds(12);
        // The coin by the spawn, then the two behind the first stops of the path.
        UseAt(Vector3.zero, Game.CoinHeading);
        UseAt(Game.StoryStops[0], 180);
        UseAt(Game.StoryStops[1], 180);
        Assert.Equal(3, MasterpieceSingletons.main.inventory.coins);
        // Coming back to CoinQuest with three coins adds a second pointer whose objective is the
        // lab mixture.
        Touch("Player", "CoinQuest");
        Host.RunSeconds(6);
        Assert.True(Find("CoinTalk2").activeSelf);
        Assert.Equal("Mix three ingredients in the lab", Object.FindObjectsOfType<QuestPointer>()
            .Select(p => p.transform.Find("Objective").GetComponent<TMPro.TextMeshPro>().text).Last());
        Assert.Equal(2, Object.FindObjectsOfType<QuestPointer>().Length);

        // An unknown title and setting a quest already held both leave the pointer count at two.
        Manager.QuestNextStep("No such quest");
        Manager.SetQuest(MasterpieceSingletons.main.questDatabase.FindByTitle("Collect the coins"), true);
        Assert.Equal(2, Object.FindObjectsOfType<QuestPointer>().Length);

        // Its objective lies in Tartarus: loaded in the Forest it shows as a brief and gets no pointer.
        var data = new GameData();
        // Progress 18 shows "Step 19" in the brief, so the stored progress indexes objectives from
        // zero; one more step completes the quest and removes it from the list.
        data.quests.Add(0, "Escape the Underworld");
        data.quests_progress.Add(0, 18);
        Manager.LoadData(data);
        Assert.Equal("Step 19 of the escape", UI.brief.text);
        Manager.QuestNextStep("Escape the Underworld");
        Assert.Equal("Escape the Underworld COMPLETED!", UI.brief.text);
        Assert.DoesNotContain("Escape", Manager.GetQuestList());
    }

    [Fact]
    public void TheMapBoardLogsEveryLinePausesAndThePauseKeyClosesIt()
    {
        NewGame();
        Touch("Player", "RiverNotice");
        Touch("Player", "GrabGuide");
        Press("UI/MapBoard");
        Assert.True(UI.mapBoard.activeSelf);
        // Opening the board pauses the game with timeScale 0; closing it with the same key hides
        // the brief panel too and restores timeScale 1.
        Assert.True(Manager.gamePaused);
        Assert.Equal(0, Time.timeScale);

        Host.Click(Find("MapBoard/OpenBrief"));
        Assert.True(UI.briefObj.activeSelf);
        // Each logged line starts with a newline; the guide line is wrapped in orange and names
        // the keyboard key, here E.
        Assert.Equal("\nThe river of souls runs beneath these woods.\n<color=#FF9A00>Press <color=yellow><b>\"E\"</b></color=yellow> to pick things up</color>",
            Find("Brief/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        Host.Click(Find("MapBoard/SwitchMap"));
        // After one switch the label offers the Underworld and only the local map image is
        // enabled.
        Assert.Equal("Show Underworld", Find("SwitchMapText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(Find("LocalMap").GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.False(Find("MainMap").GetComponent<UnityEngine.UI.Image>().enabled);

        Press("UI/MapBoard");
        Assert.False(UI.mapBoard.activeSelf);
        Assert.False(UI.briefObj.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Press("UI/MapBoard");
        // Pause closes an open board.
        Press("UI/Pause");
        Assert.False(UI.mapBoard.activeSelf);
    }

    [Fact]
    public void TheJournalShowsTheBriefAndTheQuestsWithTheirPassedSteps()
    {
        NewGame();
        Touch("Player", "CoinQuest");
        Touch("Player", "CoinTalk1");
        Host.RunSeconds(12);
        Use(0);
        // RefreshBookText is sent to that object before the pages are read.
        Host.Send(Find("handremakeremakeremake"), "RefreshBookText");

        Assert.Equal("\nThree coins for the ferryman, that is the toll.", Find("Book/LeftPage").GetComponent<TMPro.TextMeshProUGUI>().text);
        // The quest title is bold after a newline and a space, passed objectives are struck
        // through with <s> and the current one is plain.
        Assert.Equal("\n <b>Collect the coins</b>\n<s>Find three coins in the marsh</s>\nBring them to the ferryman\n",
            Find("Book/RightPage").GetComponent<TMPro.TextMeshProUGUI>().text);
    }
}
