using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The story of the Forest: notification triggers and sequences, things that speak when used, the
/// voice actor, brief area messages (one a secret), the ring, the cauldron, the barrels in the
/// cave by the ferryman and the coin quest with its gate. Triggers are touched by the host; what
/// the player uses stands along the story path west of the spawn, each at its own stop.
/// </summary>
public static partial class Game
{
    /// <summary>Where the player stands to use the gate, the letter and the hermit, in that order along x.</summary>
    public static readonly Color HermesBlue = new Color(0.4f, 0.8f, 1f);
    public static readonly Vector3[] StoryStops = { new Vector3(-50, 0, 0), new Vector3(-54, 0, 0), new Vector3(-58, 0, 0) };

    static partial void StoryWorld(string scene)
    {
        if (scene != "Forest") return;
        GameObject story = Obj("Story");

        VoiceActor(story, "Hermes", 3);
        Add<Notifications>(StoryTrigger(story, "RiverNotice"), "text", "The river of souls runs beneath these woods.", "id", "river-notice")
            .not = new Notification();
        Notifications guide = Add<Notifications>(StoryTrigger(story, "GrabGuide"), "text", "Press", "text2", "to pick things up",
            "action", InputActionReference.Create(Controls.Player.HoldObject), "id", "grab-guide");
        guide.isGuide = true;
        guide.not = new Notification();
        Add<Sequence>(StoryTrigger(story, "Arrival"), "id", "arrival", "nots", new[]
        {
            Line("Where am I? Even the trees here grow from ash.", Color.white, true),
            Voiced(Line("Psst! Over here, little soul.", HermesBlue), "Hermes", 0),
            RandomVoice(Line("Find me by the marsh, and mind the dog.", HermesBlue), "Hermes", 0, 3, 0.8f, 1.2f),
        });
        Add<BriefMessage>(StoryTrigger(story, "GroveBrief"), "text", "The Ashen Grove", "time", 3f, "id", "grove-brief");
        Add<BriefMessage>(StoryTrigger(story, "HiddenHollow"), "text", "Secret area found!", "time", 3f, "secretArea", true, "id", "hidden-hollow");

        GameObject ring = Obj("Ring", story, new Vector3(-10, 1, 5));
        ring.tag = "Ring";
        Box(ring, Vector3.one * 0.3f);
        ring.AddComponent<Rigidbody>();
        Add<RingAchievement>(StoryTrigger(story, "RingPost"), "not", Line("Ringer! Right over the post.", Color.yellow, true));

        GameObject cauldron = StoryTrigger(story, "StoryCauldron");
        Add<Lab>(cauldron, "water", Obj("StoryBrew", cauldron).AddComponent<MeshRenderer>(), "part", Particles(cauldron, "Bubbles"),
            "waterMat", new[] { "clear", "green", "murky", "golden", "black" }.Select(n => new Material { name = n + " water" }).ToArray());
        for (int i = 1; i <= 3; i++)
        {
            GameObject herb = Obj("StoryHerb" + i, story, new Vector3(-14, 1, 2 * i));
            herb.tag = "Ingredient";
            Box(herb, Vector3.one * 0.2f);
        }

        MakeBarrelCave(story);
        MakeCoinQuest(story);
    }

    /// <summary>A trigger box of the story, at the story path.</summary>
    public static GameObject StoryTrigger(GameObject parent, string name, bool active = true)
    {
        GameObject go = Obj(name, parent, new Vector3(-12, 1, 0), active);
        Box(go, new Vector3(4, 2, 4), true);
        return go;
    }

    public static Notification Line(string text, Color color, bool importance = false)
        => new Notification { text = text, color = color, importance = importance };

    /// <summary>The line is spoken by its actor: always the same voice line.</summary>
    public static Notification Voiced(Notification not, string actor, int voiceLine)
    {
        not.dabbed = true;
        not.actor_name = actor;
        not.voiceLineIndex = voiceLine;
        return not;
    }

    /// <summary>The line is spoken by its actor: a voice line picked from [min, max) at a pitch from [pitchMin, pitchMax).</summary>
    public static Notification RandomVoice(Notification not, string actor, int min, int max, float pitchMin, float pitchMax)
    {
        Voiced(not, actor, 0);
        not.randomVoiceLine = true;
        not.randomVoiceLine_min = min;
        not.randomVoiceLine_max = max;
        not.randomPitch = true;
        not.randomPitch_min = pitchMin;
        not.randomPitch_max = pitchMax;
        return not;
    }

    /// <summary>A speaking character: tagged "Voiceover", with its voice source and its lines "Name line N".</summary>
    public static VoiceoverActor VoiceActor(GameObject parent, string name, int lines)
    {
        GameObject go = Obj(name, parent, new Vector3(-16, 0, 6));
        go.tag = "Voiceover";
        go.AddComponent<AudioSource>();
        VoiceoverActor actor = go.AddComponent<VoiceoverActor>();
        actor.actor_name = name;
        actor.voices = Enumerable.Range(1, lines).Select(i => Clip(name + " line " + i, 2f)).ToArray();
        return actor;
    }

    /// <summary>Something the player uses, 2 m ahead of its stop on the story path.</summary>
    static GameObject StoryThing(GameObject parent, string name, int stop)
    {
        GameObject go = Obj(name, parent, StoryStops[stop] + new Vector3(0, 1.6f, 2));
        Box(go, new Vector3(2, 2, 0.5f));
        return go;
    }

    /// <summary>
    /// The cave by the ferryman: two barrels show up after 6 s (one of their lines when they fall in
    /// the pond); once both have left the cave the ferryman's map opens and the coin quest completes.
    /// </summary>
    static void MakeBarrelCave(GameObject story)
    {
        GameObject ferryman = Obj("CaveFerryman", story, new Vector3(-40, 0, 10));
        Box(ferryman, new Vector3(1, 2, 1));
        GameObject ferryPos = Obj("CaveFerryPos", ferryman, new Vector3(0, 0, -2));
        Charon charon = Add<Charon>(ferryman, "anim", ferryman.AddComponent<Animator>(), "mapGameObject", Obj("CaveTravelMap", ferryman, false),
            "boatObj", Obj("CaveBoat", ferryman), "playerBoatPos", ferryPos.transform, "lodAnim", Obj("CaveLod", ferryman).AddComponent<Animator>(),
            "playerPos", ferryPos.transform,
            "travel_quotes", new[] { Line("Where to, soul?", Color.white) }, "no_travel_quotes", new[] { Line("Suit yourself.", Color.white) },
            "same_scene_quotes", new[] { Line("We are already here.", Color.white) });
        Add<CheckPlayerPos>(ferryPos, "charon", charon);
        Add<Caves_Barell_Quest>(StoryTrigger(story, "BarrelCave"), "id", "BarrelCave", "questName", "Collect the coins", "objectiveIndex", 2,
            "sequence_charon2", Talk(story, "FerrymanTalk", Line("Finally, a clear way to my boat.", Color.white)), "charon", charon);

        GameObject pond = Obj("Pond", story, new Vector3(-40, -1, 4));
        pond.layer = 4;
        Box(pond, new Vector3(6, 1, 6), true);
        for (int i = 1; i <= 2; i++)
        {
            GameObject barrel = Obj("CaveBarrel" + i, story, new Vector3(-38 - i, 1, 6));
            Rigidbody rb = barrel.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            BoxCollider col = Box(barrel, Vector3.one);
            col.enabled = false;
            Add<Cave_hades_barrels>(barrel, "rb", rb, "col", col, "barellObj", Obj("Staves", barrel, false),
                "nots", new[] { Line("Splash! One barrel less.", Color.white), Line("Into the pond it goes.", Color.white) });
        }
    }

    /// <summary>
    /// The coin quest by the marsh: its first talk, then 12 s later the quest; with 3 coins the next
    /// talk and the potion quest; with the potion the last talk. The gate moves the coin quest on.
    /// Two coins lie on the path.
    /// </summary>
    static void MakeCoinQuest(GameObject story)
    {
        Add<Marsh_Coins_Quest>(StoryTrigger(story, "CoinQuest"), "coinQuest", Quests[1], "potionQuest", Quests[2],
            "another_sequence1", Talk(story, "CoinTalk1", Voiced(Line("Three coins for the ferryman, that is the toll.", HermesBlue), "Hermes", 1)),
            "another_sequence2", Talk(story, "CoinTalk2", Line("Good, now the potion for the dog.", HermesBlue)),
            "another_sequence3", Talk(story, "CoinTalk3", Line("The potion! You are ready.", HermesBlue)),
            "id1", "coin-talk-1", "id2", "coin-talk-2", "id3", "coin-talk-3");

        // With the coin by the spawn, the two behind the first stops make the three of the toll.
        for (int i = 1; i <= 2; i++)
            Coin("PathCoin" + i, StoryStops[i - 1] + new Vector3(0, 1.6f, -1.5f));

        GameObject gate = StoryThing(story, "QuestGate", 0);
        Add<Door>(gate, "anim", gate.AddComponent<Animator>(), "questProgress_open", true,
            "questScript", Add<QuestStepOnOpen>(gate, "questName", "Collect the coins"), "id", "gate-door");
        Add<Sequence_Interact>(StoryThing(story, "Hermit", 2), "id", "hermit", "nots", new[]
        {
            Line("Hermit: Another lost one.", Color.green), Line("Hermit: The ferryman takes coins, not excuses.", Color.green),
        });
        GameObject letter = StoryThing(story, "OldLetter", 1);
        Add<Notifcation_Interact>(letter, "text", "A letter: \"The dog sleeps after a potion of three herbs.\"", "id", "old-letter",
            "objectToDisable", Obj("Seal", letter), "particleToPlay", Particles(letter, "Dust")).not = new Notification();
    }

    /// <summary>A talk that waits switched off until its story part turns it on; the player is in it then.</summary>
    static GameObject Talk(GameObject story, string name, params Notification[] lines)
    {
        GameObject talk = StoryTrigger(story, name, false);
        Add<Sequence>(talk, "nots", lines, "id", name);
        return talk;
    }
}
