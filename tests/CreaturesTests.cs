/*
 * Drives the underworld scenes and the Forest's ending through scripted input and frame steps,
 * then checks creature states, animator triggers, save files and the sounds the player heard. Each
 * test starts with NewGame, often followed by Go to load another scene, and Stand and Interact put
 * the player at a spot and press the hold button. Every line the host echoes goes into one shared
 * writer that Seen reads and empties, so a sound check only covers what happened since the
 * previous Seen call. Timing is counted in frames and seconds of game time, and RunUntil fails the
 * test when its condition never comes true in time.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Cerberus, the ferryman and fast travel, the Phoenix, the ending and the other characters.</summary>
public class CreaturesTests : World
{
    /// <summary>
    /// Collects the host's echoed output, such as "[sound] cerb_wof" lines, for the whole test
    /// instance.
    /// </summary>
    readonly StringWriter seen = new StringWriter();

    /// <summary>
    /// Recording starts at construction, so sounds played while NewGame and Go load scenes land in
    /// the writer too, until Seen clears it.
    /// </summary>
    public CreaturesTests() => Host.Echo = seen;

    public override void Dispose()
    {
        // Echo goes back to null before the base teardown, so the host stops writing into this
        // instance's writer once the test ends.
        Host.Echo = null;
        base.Dispose();
    }

    static GameObject Player => MasterpieceSingletons.main.playerManager.player;
    static Inventory Inventory => MasterpieceSingletons.main.inventory;
    static string Brief => MasterpieceSingletons.main.uIElements.brief.text;

    /// <summary>The player has walked to the spot.</summary>
    static void Stand(Vector3 at)
    {
        Player.transform.position = at;
        // The frame after the teleport lets triggers and state logic react to the new position
        // before the test asserts.
        Host.Frame();
    }

    static void Interact()
    {
        // Pressing hold and stepping one frame is how these tests talk to the ferryman and pick
        // things up.
        Host.Press("Player/HoldObject");
        Host.Frame();
    }

    /// <summary>A map change to the scene, as an exit between maps makes it.</summary>
    static void Go(string scene)
    {
        // The second argument is false for every scene change here; three frames give the load
        // time to finish before Find looks up objects in the new scene.
        MasterpieceSingletons.main.gameManager.LoadScene(scene, false);
        Host.RunFrames(3);
    }

    static Animator Anim(string path) => Find(path).GetComponent<Animator>();
    /// <summary>
    /// Counts how often a trigger name appears in the animator's fired list, so a test can require
    /// an exact number, such as a single Walk, rather than just that it fired.
    /// </summary>
    static int Fired(string path, string trigger) => Anim(path).triggersFired.Count(t => t == trigger);

    /// <summary>What the player saw and heard since the last call.</summary>
    string Seen()
    {
        string s = seen.ToString();
        // Clearing after reading means two calls in a row give the second one an empty string.
        seen.GetStringBuilder().Clear();
        return s;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Steps at most seconds / Host.FrameStep frames, checking the condition before each frame
        // and stopping as soon as it holds. The assertion after the loop turns a timeout into a
        // failure, and a condition that is already true runs no frame.
        for (int i = 0; i < seconds / Host.FrameStep && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    /// <summary>
    /// Parses the profile's data.game under the Data folder as JSON; callers step frames after
    /// quicksave so the file is written before this reads it.
    /// </summary>
    GameData SaveFile(string profile) => JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(Data, "Saves", profile, "data.game")));

    static Cerberus Dog => UnityEngine.Object.FindObjectOfType<Cerberus>();
    /// <summary>
    /// Reads Cerberus's non-public currentState field on each access, so it reflects the latest
    /// state after every frame.
    /// </summary>
    static CerberusState DogState => Host.Get<CerberusState>(Dog, "currentState");

    [Fact]
    public void CerberusWandersSitsRunsBackBarkingPushesAndSettlesAgain()
    {
        NewGame();
        Go("Tartarus");
        // Kept once, so the speed checks after each state change all look at the same agent.
        NavMeshAgent agent = Dog.agent;
        Assert.IsType<Cerberus_Walking_state>(DogState);
        // From wandering, the dog sits within twenty seconds and stops its agent; by then Walk has
        // fired exactly once.
        RunUntil(() => DogState is Cerberus_Sitting_state, 20);
        Assert.True(agent.isStopped);
        Assert.Equal(1, Fired("Cerberus", "Walk"));
        // Sitting lasts at least 9.9 seconds, and walking resumes within the next fifteen.
        Host.RunSeconds(9.9f);
        Assert.IsType<Cerberus_Sitting_state>(DogState);
        RunUntil(() => DogState is Cerberus_Walking_state, 15);
        // Discards what was heard so far, so the check below only sees the reaction to the player.
        Seen();

        // Entering the dog's trigger puts it on alert: it plays cerb_wof, runs at 7 instead of 3.5
        // and animates at double speed.
        Host.TriggerEnter(Player, Dog.gameObject);
        Host.Frame();
        Assert.IsType<Cerberus_Alert_state>(DogState);
        Assert.Contains("[sound] cerb_wof", Seen());
        Assert.Equal(7f, agent.speed);
        Assert.Equal(2f, Dog.anim.speed);
        // On alert the dog runs back to GuardPost and sits there, which is the test's second Sit
        // trigger.
        RunUntil(() => Vector3.Distance(Dog.transform.position, Find("GuardPost").transform.position) < 0.01f, 20);
        Host.Frame();
        Assert.Equal(2, Fired("Cerberus", "Sit"));

        // Half a unit in front of the dog switches it to attack, which barks once and drops the
        // agent speed back to 3.5.
        Stand(Dog.transform.position + new Vector3(0, 0, -0.5f));
        Host.Frame();
        Assert.IsType<Cerberus_Attack_state>(DogState);
        Assert.Equal(1, Fired("Cerberus", "Bark"));
        Assert.Contains("[sound] cerb_bark", Seen());
        Assert.Equal(3.5f, agent.speed);
        // PushAway throws the player away from the dog, at a speed above 10 and with a positive
        // dot product against the dog-to-player direction.
        Host.TriggerEnter(Player, Find("Cerberus/PushAway"));
        Vector3 push = Player.GetComponent<Rigidbody>().velocity;
        Assert.True(push.magnitude > 10 && Vector3.Dot(push, Player.transform.position - Dog.transform.position) > 0);

        // Nine units away, the dog returns to alert and turns PushAway off; leaving its trigger
        // altogether sends it walking with speeds reset to 3.5 and 1.
        Stand(Dog.transform.position + new Vector3(0, 0, -9));
        Host.Frame();
        Assert.IsType<Cerberus_Alert_state>(DogState);
        Assert.False(Find("Cerberus/PushAway").activeSelf);
        Host.TriggerExit(Player, Dog.gameObject);
        Host.Frame();
        Assert.IsType<Cerberus_Walking_state>(DogState);
        Assert.Equal(3.5f, agent.speed);
        Assert.Equal(1f, Dog.anim.speed);
    }

    [Fact]
    public void ThrownPotionPutsCerberusToSleepAndOpensTheDoorButAMissDoesNot()
    {
        NewGame();
        Go("Tartarus");
        GameObject potion = Find("Potion");
        // Standing 1.6 below and 2 behind the potion brings it into reach; the throw then sends it
        // along +z faster than 10.
        Stand(potion.transform.position + new Vector3(0, -1.6f, -2));
        Interact();
        Host.Press("Player/ThrowObject");
        Host.Frame();
        Assert.True(potion.GetComponent<Rigidbody>().velocity.z > 10);

        // Neither the potion hitting the door nor the player bumping the body counts: the dog
        // stays awake, the door stays shut and the potion still exists.
        Host.Collide(potion, Find("CerberusDoor"));
        Host.Collide(Player, Find("Cerberus/Body"));
        Host.Frame();
        Assert.IsNotType<Cerberus_Sleep_state>(DogState);
        Assert.Equal(0, Fired("CerberusDoor", "Open"));
        Assert.True(potion != null);

        // Only the potion against Cerberus/Body puts the dog to sleep, fires Sleep and the door's
        // Open once, plays glass_break and destroys the potion, which Unity's equality then
        // reports as null.
        Host.Collide(potion, Find("Cerberus/Body"));
        Host.Frame();
        Assert.IsType<Cerberus_Sleep_state>(DogState);
        Assert.Equal(1, Fired("Cerberus", "Sleep"));
        Assert.Equal(1, Fired("CerberusDoor", "Open"));
        Assert.Contains("[sound] glass_break", Seen());
        Assert.True(potion == null);

        // A sleeping dog ignores the player for a full second, with no state change and no wof.
        Host.TriggerEnter(Player, Dog.gameObject);
        Host.RunSeconds(1);
        Assert.IsType<Cerberus_Sleep_state>(DogState);
        Assert.DoesNotContain("cerb_wof", Seen());
    }

    [Fact]
    public void SleepingCerberusIsSavedAndComesBackAsleep()
    {
        NewGame();
        Go("Tartarus");
        // A direct collision with the body puts the dog to sleep without a throw; two frames after
        // quicksave, the Quick-Save file holds a sleep state.
        Host.Collide(Find("Potion"), Find("Cerberus/Body"));
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Assert.IsType<Cerberus_Sleep_state>(SaveFile("Quick-Save").current_Cerberus_State);

        // After quickload the dog comes back asleep, and its animator has fired Sleep alone, with
        // no Walk first; the player's trigger is then checked without stepping a frame.
        Host.Press("System/Quickload");
        Host.RunFrames(3);
        Assert.IsType<Cerberus_Sleep_state>(DogState);
        Assert.Equal(new[] { "Sleep" }, Anim("Cerberus").triggersFired);
        Host.TriggerEnter(Player, Dog.gameObject);
        Assert.IsType<Cerberus_Sleep_state>(DogState);
    }

    [Fact]
    public void FerrymanTakesThePlayerToTheDestinationBoughtOnHisMap()
    {
        NewGame();
        // At the dock the hold button opens the travel map, with one of two greetings.
        Stand(Game.DockAt);
        Interact();
        Assert.True(Find("TravelMap").activeSelf);
        Assert.Contains(MasterpieceSingletons.main.uIElements.notif_txt.text, new[] { "Coins first, then the crossing.", "Where to, little soul?" });

        // Three coins buy Tartarus: all three are spent, the map closes, Charon plays come1 and
        // travel_unlock sounds.
        Inventory.AddCoin(3);
        Stand(Game.MarkerStand("Tartarus"));
        Interact();
        Assert.Equal(0, Inventory.coins);
        Assert.False(Find("TravelMap").activeSelf);
        Assert.Equal(1, Fired("Charon", "come1"));
        Assert.Contains("[sound] travel_unlock", Seen());

        // Stepping into BoatSpot starts the boat with a swim value from 1 to 3 and makes the
        // player's body kinematic for the ride.
        Host.TriggerEnter(Player, Find("BoatSpot"));
        Host.Frame();
        Assert.InRange(Anim("Boat").GetInteger("swim"), 1, 3);
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        // Seven seconds of ride plus three frames bring the Tartarus scene. BoatSpot is looked up
        // again there, and the player stands on it still kinematic, with the marker now showing
        // the Travel sprite.
        Host.RunSeconds(7);
        Host.RunFrames(3);

        Assert.Equal("Tartarus", SceneManager.GetActiveScene().name);
        Vector3 arrival = Find("BoatSpot").transform.position;
        Assert.Equal(arrival, Player.transform.position);
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Travel", Find("TravelMap/Tartarus").GetComponent<SpriteRenderer>().sprite.name);
        // Five seconds later the body is released without moving, and the autosave records
        // fastTraveling as false.
        Host.RunSeconds(5);
        Assert.False(Player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(arrival, Player.transform.position);
        Assert.False(SaveFile("Auto-Save").fastTraveling);
    }

    [Fact]
    public void TravelIsRefusedWithoutCoinsToTheSameSceneAndToUnreleasedWorlds()
    {
        NewGame();
        Stand(Game.DockAt);
        Interact();
        // With no coins the Tartarus marker refuses: the coin label reads 0/3, the marker stays
        // Locked, and exactly one of the two refusal triggers fires.
        Stand(Game.MarkerStand("Tartarus"));
        Interact();
        Assert.Equal("Not enought coins!", Brief);
        Assert.Equal("0/3", Find("TravelMap/Tartarus/Coins").GetComponent<TMPro.TextMeshPro>().text);
        Assert.Equal(1, Fired("Charon", "no1") + Fired("Charon", "no2"));
        Assert.Equal("Locked", Find("TravelMap/Tartarus").GetComponent<SpriteRenderer>().sprite.name);

        // Marsh is refused as not yet released. Forest, the current scene, is refused with a clap,
        // and the map stays open for another pick.
        Stand(Game.MarkerStand("Marsh"));
        Interact();
        Assert.Equal("World in development", Brief);

        Stand(Game.MarkerStand("Forest"));
        Interact();
        Assert.Equal("You are already here, soul.", MasterpieceSingletons.main.uIElements.notif_txt.text);
        Assert.Contains("[sound] impact_clap", Seen());
        Assert.True(Find("TravelMap").activeSelf);

        // Pressing at the dock again closes the map with one of two goodbye lines; with nothing
        // bought, the boat spot does nothing for eight seconds.
        Stand(Game.DockAt);
        Interact();
        Assert.False(Find("TravelMap").activeSelf);
        Assert.Contains(new[] { "Then stay on the shore.", "The river waits for no one." }, q => MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief.Contains(q));
        Host.TriggerEnter(Player, Find("BoatSpot"));
        Host.RunSeconds(8);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Anim("Boat").GetInteger("swim"));
    }

    [Fact]
    public void FerrymanWavesCallsThePlayerOverAndThePotionStartsHisScene()
    {
        NewGame();
        Go("Tartarus");
        // Both entering and leaving WaveTrigger make Charon wave, hence two triggers.
        Host.TriggerEnter(Player, Find("WaveTrigger"));
        Host.TriggerExit(Player, Find("WaveTrigger"));
        Assert.Equal(2, Fired("Charon", "wave"));

        // CharonCall1 opens the map after about a second and disables its own collider so it
        // cannot call again; CharonCall2 then closes the map.
        Host.TriggerEnter(Player, Find("CharonCall1"));
        Host.RunSeconds(1.1f);
        Assert.True(Find("TravelMap").activeSelf);
        Assert.False(Find("CharonCall1").GetComponent<Collider>().enabled);
        Host.TriggerEnter(Player, Find("CharonCall2"));
        Host.RunSeconds(1.1f);
        Assert.False(Find("TravelMap").activeSelf);

        // PotionQuest does nothing until items[1] is in the inventory; the same trigger then
        // activates CharonPotionScene.
        Host.TriggerEnter(Player, Find("PotionQuest"));
        Assert.False(Find("CharonPotionScene").activeSelf);
        Inventory.Add(MasterpieceSingletons.main.itemDatabase.items[1]);
        Host.TriggerEnter(Player, Find("PotionQuest"));
        Assert.True(Find("CharonPotionScene").activeSelf);
    }

    [Fact]
    public void CuredPhoenixFliesLandsDropsThePoppyAndIsSavedCured()
    {
        NewGame();
        Go("Hades");
        Phoenix phoenix = UnityEngine.Object.FindObjectOfType<Phoenix>();
        Animator bird = Anim("Phoenix/Model");
        // Reads BirdSounds' non-public speakAss source to see which clip the bird is voicing.
        AudioSource voice = Host.Get<AudioSource>(phoenix.GetComponent<BirdSounds>(), "speakAss");
        Assert.StartsWith("phoenix_hurt", voice.clip.name);
        // Before the cure, the player in PoppyDropper does not release the poppy.
        Host.TriggerEnter(Player, Find("PoppyDropper"));
        Assert.False(Find("Poppy").activeSelf);

        // The timeline after Cure: flying by 4.1 s with cure_move and the wing sound, landed and
        // singing 10 s later, flying again 25 s after that, then landed within 5 s less than a
        // unit from one of the two perches.
        phoenix.Cure();
        Assert.True(bird.GetBool("Cured"));
        Host.RunSeconds(4.1f);
        Assert.True(bird.GetBool("Flying"));
        Assert.Equal(1, Fired("PhoenixFlight", "cure_move"));
        Assert.Contains("[sound] phoenix_wings", Seen());
        Host.RunSeconds(10);
        Assert.False(bird.GetBool("Flying"));
        Assert.StartsWith("phoenix_sing", voice.clip.name);
        Host.RunSeconds(25);
        Assert.True(bird.GetBool("Flying"));
        RunUntil(() => !bird.GetBool("Flying"), 5);
        Assert.True(new[] { "Perch1", "Perch2" }.Min(p => Vector3.Distance(Find(p).transform.position, phoenix.transform.position)) < 1);

        // The bird entering PoppyDropper activates the poppy and detaches it from its parent.
        Host.TriggerEnter(phoenix.gameObject, Find("PoppyDropper"));
        Assert.True(Find("Poppy").activeSelf);
        Assert.Null(Find("Poppy").transform.parent);
        // The save keeps birdCured, and a quickloaded cured bird starts out flying.
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Assert.True(SaveFile("Quick-Save").birdCured);
        Host.Press("System/Quickload");
        Host.RunFrames(3);
        Assert.True(Anim("Phoenix/Model").GetBool("Cured"));
        Assert.True(Anim("Phoenix/Model").GetBool("Flying"));
    }

    [Fact]
    public void EndTriggerHoldsThePlayerAndDemeterHugsRevivesThePlantsAndRollsTheCredits()
    {
        NewGame();
        // The end trigger takes the controls away: movement and look are disabled, Demeter's
        // sequence starts walking with its sound, and within two seconds the camera has turned 20
        // to 24.1 degrees.
        Stand(Game.EndingAt);
        Host.TriggerEnter(Player, Find("EndTrigger"));
        Assert.False(MasterpieceSingletons.main.playerManager.playerMovement.enabled);
        Assert.False(MasterpieceSingletons.main.playerManager.playerLook.enabled);
        Assert.True(Find("DemeterSequence").activeSelf);
        Assert.Equal(1, Fired("Demeter", "Walk"));
        Assert.Contains("[sound] pistalka", Seen());
        Transform view = MasterpieceSingletons.main.playerManager.cameraHolder.transform;
        Host.RunSeconds(2);
        Assert.InRange(Quaternion.Angle(view.rotation, Quaternion.identity), 20, 24.1f);

        // A second entry starts nothing new, so Walk still counts one.
        Host.TriggerEnter(Player, Find("EndTrigger"));
        Assert.Equal(1, Fired("Demeter", "Walk"));
        GameObject demeter = Find("Demeter");
        RunUntil(() => Vector3.Distance(demeter.transform.position, Player.transform.position) < 1, 10);
        // After the hug, the camera's Upp fires at 1.6 s, every tree in Demeter's trees is no
        // longer dried 2.5 s later, and Credits loads after another 3.1 s, 7.2 s in all.
        Host.TriggerEnter(Player, demeter);
        Assert.Equal(1, Fired("Demeter", "Hug"));
        Host.RunSeconds(1.6f);
        Assert.Equal(1, Fired("Camera", "Upp"));
        Host.RunSeconds(2.5f);
        Assert.All(Host.Get<Plants[]>(demeter.GetComponent<Demeter>(), "trees"), p => Assert.False(p.GetComponent<Animator>().GetBool("dried")));
        Assert.Contains("[sound] tree_bloom", Seen());
        Host.RunSeconds(3.1f);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithoutTheHugDemeterStillRollsTheCredits()
    {
        NewGame();
        Host.TriggerEnter(Player, Find("EndTrigger"));
        // Without a hug the credits still come, between 32.5 and 33.5 seconds after the trigger.
        Host.RunSeconds(32.5f);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Host.RunSeconds(1);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BatFliesAtThePlayerAttacksAndDiesOnceShotEnough()
    {
        NewGame();
        Go("Hades");
        // From thirty units behind the bat, a shot with weapon 2 right after acquiring it does not
        // kill it.
        Stand(Game.BatAt + new Vector3(0, 0, -30));
        Host.RunSeconds(1);
        MasterpieceSingletons.main.playerManager.viewmodel.AcquireWeapon(2);
        Host.Frame();
        Host.Press("Player/Fire");
        Host.Frame();
        Assert.Equal(0, Fired("Batman", "Die"));

        // Once the bat has come in and attacked, one shot kills it: Die fires once, the death
        // particles play and its body stops being kinematic.
        RunUntil(() => Fired("Batman", "Attack") > 0, 10);
        Host.Press("Player/Fire");
        Host.Frame();
        Assert.Equal(1, Fired("Batman", "Die"));
        Assert.True(Find("Batman/BatDeath").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(Find("Batman").GetComponent<Rigidbody>().isKinematic);
        // The Bat object then holds still, and the Batman object is destroyed within 15.1 seconds
        // of the kill.
        Vector3 fell = Find("Bat").transform.position;
        Host.RunSeconds(1);
        Assert.Equal(fell, Find("Bat").transform.position);
        Host.RunSeconds(14.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Batman>());
    }

    [Fact]
    public void HadesPointsAndTheGhostsAreDressedAndFaceThePlayer()
    {
        NewGame();
        Go("Hades");
        // Only entries make Hades point, so enter, exit, enter gives two.
        Host.TriggerEnter(Player, Find("HadesThrone"));
        Host.TriggerExit(Player, Find("HadesThrone"));
        Host.TriggerEnter(Player, Find("HadesThrone"));
        Assert.Equal(2, Fired("HadesThrone/Hades", "Point"));

        // After three seconds, each ghost shows exactly one of Man or Woman and a beard only on a
        // man. Its anim value is 0 to 12, it faces the player horizontally within 5 degrees, and
        // its name plate faces the camera within 1 degree.
        Host.RunSeconds(3);
        foreach (Ghost_misc ghost in UnityEngine.Object.FindObjectsOfType<Ghost_misc>())
        {
            Transform g = ghost.transform;
            bool man = g.Find("Man").gameObject.activeSelf;
            Assert.NotEqual(man, g.Find("Woman").gameObject.activeSelf);
            Assert.True(man || !g.Find("Beard").gameObject.activeSelf);
            Assert.InRange(ghost.GetComponent<Animator>().GetInteger("anim"), 0, 12);
            Vector3 toPlayer = Player.transform.position - g.position;
            Assert.True(Vector3.Angle(g.forward, new Vector3(toPlayer.x, 0, toPlayer.z)) < 5);
            Transform plate = g.Find("NamePlate");
            Vector3 toCamera = MasterpieceSingletons.main.playerManager.cameraHolder.transform.position - plate.position;
            Assert.True(Vector3.Angle(plate.forward, toCamera) < 1);
        }
    }
}
