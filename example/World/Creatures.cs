using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The creatures and characters: the ferryman's dock with the travel map in every player scene;
/// Hades on his throne, the ghosts, a bat and the Phoenix in Hades; Cerberus before the door of
/// Tartarus with the potion and the ferryman's scenes there; Demeter at the end of the Forest.
/// </summary>
public static partial class Game
{
    public static readonly Vector3 DockAt = new Vector3(-20, 0, 0), CerberusAt = new Vector3(40, 0, 40),
        PhoenixAt = new Vector3(30, 3, -20), EndingAt = new Vector3(-30, 0, 40), BatAt = new Vector3(30, 0, 0);

    /// <summary>The travel map's markers, left to right: destination, coins to unlock, released.</summary>
    public static readonly (string scene, int coins, bool released)[] Destinations =
        { ("Hades", 0, true), ("Forest", 0, true), ("Tartarus", 3, true), ("Marsh", 0, false) };

    static partial void CreaturesWorld(string scene)
    {
        Charon charon = FerryDock();
        if (scene == "Hades")
        {
            HadesThrone(new Vector3(20, 0, 10));
            for (int i = 0; i < 3; i++) GhostSpirit(new Vector3(-4 + 4 * i, 0, 20));
            BatEnemy(BatAt);
            PhoenixNest(PhoenixAt);
        }
        else if (scene == "Tartarus")
        {
            GuardDog(CerberusAt);
            FerrymanScenes(charon);
        }
        else if (scene == "Forest") DemeterEnding(EndingAt);
    }

    /// <summary>Where the player stands to aim at a marker of the open travel map.</summary>
    public static Vector3 MarkerStand(string scene)
        => DockAt + new Vector3(-2.25f + 1.5f * System.Array.FindIndex(Destinations, d => d.scene == scene), 0, 0);

    /// <summary>
    /// The ferryman on his dock: Charon (before the player standing at the dock), his travel map
    /// between them with a marker for each destination, the boat with the spot the player steps on
    /// (the arrival point when travelling here) and the wave trigger around it all.
    /// </summary>
    public static Charon FerryDock()
    {
        GameObject dock = Obj("Dock", null, DockAt);
        GameObject man = Obj("Charon", dock, new Vector3(0, 1, 4));
        Box(man, new Vector3(1, 2, 1));
        Animator anim = man.AddComponent<Animator>();
        GameObject map = Obj("TravelMap", dock, new Vector3(0, 1.6f, 2.5f), false);
        GameObject boat = Obj("Boat", dock, new Vector3(2.5f, 0, 5));
        GameObject spot = Trigger("BoatSpot", boat, Vector3.zero, new Vector3(2, 2, 2));
        CheckPlayerPos pos = spot.AddComponent<CheckPlayerPos>();
        Charon charon = Add<Charon>(man, "anim", anim, "mapGameObject", map, "boatObj", boat, "playerBoatPos", spot.transform,
            "lodAnim", boat.AddComponent<Animator>(), "playerPos", spot.transform, "posPlay", pos,
            "travel_quotes", Lines("Coins first, then the crossing.", "Where to, little soul?"),
            "no_travel_quotes", Lines("Then stay on the shore.", "The river waits for no one."),
            "same_scene_quotes", Lines("You are already here, soul."));
        Host.Set(pos, "charon", charon);
        foreach (var (to, coins, released) in Destinations)
        {
            GameObject marker = Obj(to, map, new Vector3((MarkerStand(to) - DockAt).x, 0, 0));
            Box(marker, new Vector3(1.2f, 1, 0.2f));
            Add<FastTravelIndicator>(marker, "textt", WorldText(marker, "Coins"), "charon", charon, "requiredCoins", coins,
                "icon", marker.AddComponent<SpriteRenderer>(), "levelIndex", to, "notReleased", !released,
                "travell_sprite", Sprite("Travel"), "lock_sprite", Sprite("Locked"), "unlock_sprite", Sprite("Unlockable"),
                "color_yes", Color.green, "color_no", Color.red, "color_not_released", Color.gray, "part", Particles(marker, "Sparks"));
        }
        Add<Charon_Wave>(Trigger("WaveTrigger", dock, Vector3.zero, new Vector3(12, 4, 14)), "anim", anim);
        return charon;
    }

    /// <summary>Tartarus: two spots where the ferryman calls the player over, and the potion's scene with him.</summary>
    static void FerrymanScenes(Charon charon)
    {
        GameObject dock = charon.transform.parent.gameObject;
        Add<Charon_tartarus1>(Trigger("CharonCall1", dock, new Vector3(0, 1, -10), new Vector3(6, 2, 1)), "charon", charon);
        Add<Charon_tartarus2>(Trigger("CharonCall2", dock, new Vector3(10, 1, 0), new Vector3(1, 2, 6)), "charon", charon);
        GameObject scene = Trigger("CharonPotionScene", dock, Vector3.zero, new Vector3(12, 4, 14));
        scene.SetActive(false);
        Add<Sequence>(scene, "nots", Lines("That potion would put a giant to sleep.", "Mind the dog."), "id", "charon-potion-scene");
        Add<Tartarus_potion_Quest>(Trigger("PotionQuest", null, CerberusAt + new Vector3(0, 1, -16), new Vector3(6, 2, 1)),
            "sequence_charon2", scene, "id", "tartarus-potion-quest");
    }

    /// <summary>
    /// Cerberus with its alert trigger, its body (where the potion must land), the push that the
    /// bark switches on, the guard post before the door, and the potion on a shelf before it.
    /// </summary>
    public static Cerberus GuardDog(Vector3 at)
    {
        GameObject door = Obj("CerberusDoor", null, at + new Vector3(0, 1.5f, 14));
        Box(door, new Vector3(4, 3, 0.5f));
        GameObject guard = Obj("GuardPost", null, at + new Vector3(0, 0, 10));
        GameObject dog = Trigger("Cerberus", null, at, new Vector3(16, 4, 16));
        GameObject body = Obj("Body", dog, new Vector3(0, 1, 0));
        Box(body, new Vector3(2, 2, 3));
        GameObject push = Trigger("PushAway", dog, Vector3.zero, new Vector3(5, 2, 5));
        push.SetActive(false);
        push.AddComponent<RepelPlayer>();
        Cerberus cerberus = Add<Cerberus>(dog, "anim", dog.AddComponent<Animator>(), "agent", dog.AddComponent<NavMeshAgent>(),
            "pushAwayPlayerObj", push, "guardPos", guard.transform, "sleepclip", Clip("cerberus_snore", 3),
            "walkAs", CreatureSound(dog, "cerberus_steps"), "breatheAs", CreatureSound(dog, "cerberus_breath"));
        Add<Cerberus_potion_detect>(body, "cerberus", cerberus, "doorAnim", door.AddComponent<Animator>());
        GameObject potion = Obj("Potion", null, at + new Vector3(0, 1.6f, -12));
        potion.tag = "Potion";
        Box(potion, Vector3.one * 0.3f);
        potion.AddComponent<Rigidbody>();
        potion.AddComponent<SimpleHoldable>();
        return cerberus;
    }

    /// <summary>
    /// The Phoenix in its nest, grounded until cured, with the perches it flies to and the poppy
    /// it drops over the first one.
    /// </summary>
    public static Phoenix PhoenixNest(Vector3 at)
    {
        GameObject flight = Obj("PhoenixFlight", null, at);
        GameObject bird = Obj("Phoenix", flight);
        bird.tag = "Bird";
        Box(bird, Vector3.one);
        BirdSounds sounds = Add<BirdSounds>(bird, "hurtClips", new[] { Clip("phoenix_hurt1", 2), Clip("phoenix_hurt2", 2) },
            "singClips", new[] { Clip("phoenix_sing1", 3), Clip("phoenix_sing2", 3) }, "flyClips", new[] { Clip("phoenix_wings", 1) },
            "speakAss", bird.AddComponent<AudioSource>(), "flyAss", bird.AddComponent<AudioSource>());
        Transform[] perches = { Obj("Perch1", null, at + new Vector3(15, 0, 0)).transform, Obj("Perch2", null, at + new Vector3(0, 0, 15)).transform };
        GameObject dropper = Trigger("PoppyDropper", perches[0].gameObject, Vector3.zero, new Vector3(3, 3, 3));
        GameObject poppy = Obj("Poppy", dropper, false);
        Box(poppy, Vector3.one * 0.3f);
        Add<PoppyDropper>(dropper, "poppy", poppy);
        return Add<Phoenix>(bird, "birdSound", sounds, "anim", Obj("Model", bird).AddComponent<Animator>(),
            "moveAnim", flight.AddComponent<Animator>(), "destinations", perches, "moveObj", bird);
    }

    /// <summary>
    /// The end of the way: the trigger that holds the player, Demeter some way off with her hug
    /// trigger, and the withered trees she brings back.
    /// </summary>
    public static Demeter DemeterEnding(Vector3 at)
    {
        GameObject goddess = Trigger("Demeter", null, at + new Vector3(12, 0, 9), new Vector3(1.5f, 2, 1.5f));
        Plants[] trees = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject tree = Obj("DeadTree" + i, null, at + new Vector3(-6 + 3 * i, 0, 20));
            return Add<Plants>(tree, "anim", tree.AddComponent<Animator>(), "ass", tree.AddComponent<AudioSource>(), "dried", true,
                "deadClips", new[] { Clip("tree_wither") }, "aliveClips", new[] { Clip("tree_bloom") },
                "hintPart", Particles(tree, "Hint"), "id", "demeter-tree-" + i);
        }).ToArray();
        Demeter demeter = Add<Demeter>(goddess, "anim", goddess.AddComponent<Animator>(), "ai", goddess.AddComponent<NavMeshAgent>(),
            "speed", 2f, "trees", trees);
        Add<EndTrigger>(Trigger("EndTrigger", null, at, new Vector3(6, 3, 2)), "obj_demeter", goddess, "demeter", demeter,
            "demeter_sequence", Obj("DemeterSequence", null, at), "id", "end-trigger");
        return demeter;
    }

    /// <summary>A bat that flies at the player: the body (hit and animated) flies at head height over its parent, which it moves.</summary>
    public static Batman BatEnemy(Vector3 at)
    {
        GameObject parent = Obj("Bat", null, at);
        GameObject bat = Obj("Batman", parent, new Vector3(0, 1.6f, 0));
        Box(bat, Vector3.one);
        Rigidbody rb = bat.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        return Add<Batman>(bat, "health", 40f, "anim", bat.AddComponent<Animator>(), "speed", 4f,
            "death_part", Particles(bat, "BatDeath"), "rb", rb, "parentGo", parent);
    }

    /// <summary>Hades on his throne, pointing at whoever comes near.</summary>
    public static Hades_sitting HadesThrone(Vector3 at)
    {
        GameObject throne = Trigger("HadesThrone", null, at, new Vector3(8, 3, 8));
        return Add<Hades_sitting>(throne, "anim", Obj("Hades", throne).AddComponent<Animator>());
    }

    /// <summary>A ghost dressed at random, turning to the player, with a name plate that faces the camera.</summary>
    public static Ghost_misc GhostSpirit(Vector3 at)
    {
        GameObject ghost = Obj("Ghost", null, at);
        Add<RotateToPlayer>(ghost, "y", true);
        Obj("NamePlate", ghost, new Vector3(0, 2.2f, 0)).AddComponent<Billboard>();
        return Add<Ghost_misc>(ghost, "man_model", Obj("Man", ghost), "woman_model", Obj("Woman", ghost),
            "hair", new[] { Obj("Beard", ghost), Obj("ShortHair", ghost), Obj("LongHair", ghost) },
            "anim", ghost.AddComponent<Animator>());
    }

    static Notification[] Lines(params string[] texts) => texts.Select(t => new Notification { text = t }).ToArray();

    static AudioSource CreatureSound(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip, 2);
        source.loop = true;
        return source;
    }
}
