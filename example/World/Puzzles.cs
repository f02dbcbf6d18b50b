using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The world objects and puzzles, placed in Forest along lanes east of the start: in each lane the
/// player stands on a spot facing +z with the lane's objects ahead, within reach of the hands and
/// the magic ray (things only touched lie beside the lane). A teleport pad behind the start brings
/// the player to each spot ("To" + lane).
/// </summary>
public static partial class Game
{
    public static readonly string[] Lanes =
    {
        "Ruins", "Pottery", "Arena", "Camp", "Torches", "Grove", "Swamp", "Lilies", "Meadow", "Spring", "Lab",
        "Quarry", "Gallery", "Shelf", "Chamber", "Music", "Hand",
    };

    static partial void PuzzlesWorld(string scene)
    {
        if (scene != "Forest") return;
        Breaking();
        FireAndLight();
        PlantsAndMagic();
        WaterWorks();
        MovingThings();
        PicturePuzzle(Spot("Gallery"), Spot("Shelf"));
        Harp(Spot("Chamber"));
        GameObject lyre = Solid("Lyre", Spot("Music") + Ahead(3), 1);
        Add<Harfa>(lyre, "ass", Sound(lyre), "clipa", Clips("lyre", 3));
        GameObject hand = Solid("HellHand", Spot("Hand") + Ahead(3), 1);
        Add<HellHand>(hand, "anim", hand.AddComponent<Animator>(), "play_rock_paper_scissors", true);
    }

    /// <summary>Places the lane's spot (the player's feet) and its pad; returns the spot.</summary>
    static Vector3 Spot(string lane)
    {
        int i = System.Array.IndexOf(Lanes, lane);
        Vector3 spot = new Vector3(40 + i * 6, 0, 0);
        Add<TeleportOnTrigger>(Zone("To" + lane, new Vector3(-12 + i * 1.5f, 0.05f, -8)),
            "telepositions", new[] { Obj(lane + "Spot", null, spot).transform });
        return spot;
    }

    /// <summary>A point ahead of a spot, at the camera's height unless told.</summary>
    public static Vector3 Ahead(float z, float x = 0, float y = 1.6f) => new Vector3(x, y, z);

    /// <summary>A visible box with a collider (at a local position when it has a parent).</summary>
    public static GameObject Solid(string name, Vector3 at, float size = 0.5f, GameObject parent = null)
    {
        GameObject go = Model(name, parent, at);
        Box(go, Vector3.one * size);
        return go;
    }

    public static GameObject Model(string name, GameObject parent, Vector3 at = default, bool active = true)
    {
        GameObject go = Obj(name, parent, at, active);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A loose box the hands can pick up and throw.</summary>
    public static GameObject Loose(string name, Vector3 at, float size = 0.3f)
    {
        GameObject go = Solid(name, at, size);
        go.AddComponent<Rigidbody>();
        go.AddComponent<SimpleHoldable>();
        return go;
    }

    /// <summary>A trigger volume.</summary>
    public static GameObject Zone(string name, Vector3 at, float size = 1f, string tag = "Untagged", GameObject parent = null)
    {
        GameObject go = Obj(name, parent, at);
        Box(go, Vector3.one * size, true);
        go.tag = tag;
        return go;
    }

    static AudioSource Sound(GameObject go, AudioClip clip = null)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    // ---- breaking ----
    static void Breaking()
    {
        Vector3 s = Spot("Ruins");
        GameObject jar = Obj("Jar", null, s + Ahead(5));
        Add<Breakable>(jar, "hintPart", Particles(jar, "Hint"), "break_objs", Model("JarBody", jar), "contact_collider", Box(jar, Vector3.one),
            "break_particle", "glass_destr", "break_sound", "glass_break", "id", "jar");
        GameObject chain = Solid("ChainLock", s + Ahead(9), 1);
        Add<Chain>(chain, "hintPart", Particles(chain, "Hint"), "id", "chain-lock");

        s = Spot("Pottery");
        Solid("PotteryWall", s + Ahead(12), 3);
        Vase("Vase", s + Ahead(2.5f), Obj("VaseCoin", null, s + Ahead(2.5f), false), true);

        s = Spot("Arena");
        GameObject boulder = Loose("Boulder", s + Ahead(2.5f), 0.6f);
        boulder.tag = "InstaWreck";
        Add<BumpImpact>(boulder, "rb", boulder.GetComponent<Rigidbody>());
        Add<Target>(Solid("Dummy", s + Ahead(8, 0, 1)), "destroy_part_name", "wood_destr", "id", "dummy");
        Add<DamageTrigger>(Zone("Spikes", s + Ahead(8, 2, 0.2f), 1.5f), "damage", 60f);
        GameObject skeleton = Solid("Skeleton", s + Ahead(12, 0, 1));
        skeleton.layer = EnemyLayer;
        Obj("Scorch", skeleton).AddComponent<ReturnObject>();
        Add<EnemyTarget>(skeleton, "hasBlood", true, "gore_name", "skeleton_gore", "remainsHealth", 30, "model", Obj("Bones", skeleton).transform,
            "anim", skeleton.AddComponent<Animator>(), "agent", skeleton.AddComponent<NavMeshAgent>());
        Host.Set(Vase("Urn", s + Ahead(6, -2, 0.5f), Prefab("Drachma", p => Box(p, Vector3.one * 0.1f)), false), "green", true);
    }

    /// <summary>A vase with its model and sounds; its reward is hidden in the scene, or a prefab.</summary>
    public static Váza Vase(string name, Vector3 at, GameObject reward, bool rewardInMap)
    {
        GameObject vase = Solid(name, at, 0.3f);
        vase.AddComponent<Rigidbody>();
        return Add<Váza>(vase, "obj", reward, "objectInMap", rewardInMap, "childObj", Model(name + "Model", vase), "ass", Sound(vase),
            "rb", vase.GetComponent<Rigidbody>(), "col", vase.GetComponent<Collider>(),
            "vaza_break", Clips("vase_shatter", 2), "vaza_hold", Clips("vase_clink", 2), "id", name.ToLower());
    }

    // ---- fire and light ----
    static void FireAndLight()
    {
        Vector3 s = Spot("Camp");
        GameObject camp = Solid("Campfire", s + Ahead(3), 1);
        Add<Fire>(Zone("CampFlames", Vector3.zero, 0.6f, "Lighter", camp));
        Add<Campfire>(camp, "cauldron", Model("CampCauldron", camp, default, false), "smoke", Particles(camp, "CampSmoke").gameObject);

        s = Spot("Torches");
        Add<Fire>(Zone("Brazier", s + Ahead(2.5f, 1.5f, 1), 0.8f, "Lighter"));
        GameObject face = Solid("StoneFace", s + Ahead(4, -2, 2.5f), 1);
        face.tag = "SmokeDetector";
        Rigidbody key = Solid("FaceKey", s + Ahead(4, -2, 2), 0.1f).AddComponent<Rigidbody>();
        key.isKinematic = true;
        GameObject torch = Torch("Torch", s + Ahead(2));
        Add<SmokeDetector>(Particles(torch.transform.Find("TorchFlame").gameObject, "TorchSmoke").gameObject, "rb", key,
            "message", true, "not", new Notification { text = "The stone face sneezed something out!", color = Color.white },
            "wallface", true, "sneezePart", Particles(face, "Sneeze"));
        GameObject shroom = Solid("Shroom", s + Ahead(3, -1.5f, 0.3f));
        Add<Shroom>(shroom, "anim", shroom.AddComponent<Animator>(), "time", 5f);
        Lamp(shroom);
        Lamp(Solid("Lantern", s + Ahead(4, 1.5f, 1.5f)), turnsOff: false);
        Plant("Bush", s + Ahead(5, 1.5f, 0.5f), bush: true);
        GameObject crate = Solid("Crate", s + Ahead(6, -1.5f, 0.5f));
        Add<Target>(crate, "destroy_part_name", "wood_destr", "id", "crate");
        Add<Flameable>(crate, "fire", Obj("CrateFire", crate, false), "duration", 10f, "damage", 25f, "id", "crate-fire");
    }

    /// <summary>A torch to carry: it burns for a minute once lit, and its flame lights what it touches.</summary>
    public static GameObject Torch(string name, Vector3 at)
    {
        GameObject torch = Loose(name, at);
        GameObject flame = Zone(name + "Flame", new Vector3(0, 0.3f, 0), 0.3f, "Lighter", torch);
        flame.AddComponent<Fire>();
        flame.SetActive(false);
        Add<Flameable>(torch, "fire", flame, "duration", 60f, "id", name.ToLower());
        return torch;
    }

    /// <summary>Makes a lamp of an object (Lightable, or the Shroom already on it): dark until lit.</summary>
    static void Lamp(GameObject go, bool turnsOff = true)
    {
        Lightable lamp = go.GetComponent<Lightable>() ?? go.AddComponent<Lightable>();
        GameObject light = Obj(go.name + "Light", go, false);
        light.AddComponent<Light>();
        Set(lamp, "lightAblePart", Model(go.name + "Cap", go), "_light", light, "turnsOff", turnsOff, "defaultOn", false);
    }

    // ---- plants and magic ----
    /// <summary>A plant that withers, revives and burns (a bush, or a tree with leaves and maybe fruit).</summary>
    public static Plants Plant(string name, Vector3 at, bool bush = false, bool dried = false, bool fruit = false)
    {
        GameObject plant = Solid(name, at, 1);
        Burns(plant);
        return Add<Plants>(plant, "anim", plant.AddComponent<Animator>(), "bush", bush, "dried", dried, "pomegranateTree", fruit,
            "pomegranate", fruit ? Model("Pomegranate", plant, Vector3.up, false) : null, "ass", Sound(plant),
            "deadClips", Clips(name.ToLower() + "_wither", 2), "aliveClips", Clips(name.ToLower() + "_bloom", 2),
            "hintPart", Particles(plant, "Hint"), "id", name.ToLower());
    }

    /// <summary>A plant's fire: it burns down for 10 s.</summary>
    static void Burns(GameObject plant)
        => Add<Flameable>(plant, "fire", Obj(plant.name + "Fire", plant, false), "burnableIndex", 1, "duration", 10f, "id", plant.name.ToLower() + "-fire");

    static void PlantsAndMagic()
    {
        // The trunks stand below the ray; the leaves take the magic.
        Plants tree = Plant("PomegranateTree", Spot("Grove") + Ahead(4, 0, 0.5f), dried: true, fruit: true);
        GameObject leaves = Solid("TreeLeaves", new Vector3(0, 1.1f, 0), 1.2f, tree.gameObject);
        Add<TreeLeaves>(leaves, "plant", tree, "hintPart", Particles(leaves, "Hint"));
        Host.Set(tree, "animL", leaves.AddComponent<Animator>());

        GameObject swamp = Solid("SwampTree", Spot("Swamp") + Ahead(4, 0, 0.5f), 1);
        Burns(swamp);
        Add<SwampTrees>(swamp, "anim", swamp.AddComponent<Animator>(), "ass", Sound(swamp), "deadClips", Clips("swamp_wither", 2),
            "aliveClips", Clips("swamp_bloom", 2), "hintPart", Particles(swamp, "Hint"), "id", "swamptree");
        GameObject swampLeaves = Solid("SwampLeaves", new Vector3(0, 1.1f, 0), 1.2f, swamp);
        Add<SwampTreeLeaves>(swampLeaves, "hintPart", Particles(swampLeaves, "Hint"));

        GameObject leknin = Solid("Leknin", Spot("Lilies") + Ahead(3), 1);
        Add<Leknin>(leknin, "anim", leknin.AddComponent<Animator>(), "part", Particles(leknin, "LekninBubbles"), "hintPart", Particles(leknin, "Hint"),
            "id", "leknin", "timed", true, "timedTime", 5f);
        GameObject flower = Solid("Flower", Spot("Meadow") + Ahead(3), 1);
        Add<Jumppad>(flower, "anim", flower.AddComponent<Animator>(), "closed", true, "hintPart", Particles(flower, "Hint"),
            "hintPart_small", Particles(flower, "Pollen"));
    }

    // ---- water ----
    static void WaterWorks()
    {
        Bottle("Bottle", Spot("Spring") + Ahead(2));

        // Three herbs, the flask and the fountain stand one behind the other, in reach in turn.
        Vector3 s = Spot("Lab");
        for (int i = 1; i <= 3; i++) Loose("Herb" + i, s + Ahead(0.4f + 0.8f * i)).tag = "Ingredient";
        GameObject flask = Solid("Flask", s + Ahead(3.6f), 0.3f);
        flask.tag = "Potion";
        flask.AddComponent<Rigidbody>();
        Model("Liquid", flask, default, false);
        Add<SpecialItem>(flask, "notInventoryItem", true, "theItem", Items[1], "part", Particles(flask, "Sparkle"));
        GameObject fountain = Solid("Fountain", s + Ahead(4.4f), 0.5f);
        Add<WaterSource>(fountain, "sprinklyPart", fountain.AddComponent<ParticleSystem>());
        GameObject channel = Obj("Channel", null, s + Ahead(6, 1.5f, 0));
        channel.tag = "Waterway";
        Model("ChannelWater", channel).GetComponent<MeshRenderer>().enabled = false;
        GameObject lab = Zone("Cauldron", s + Ahead(2, 1.5f, 1), 1);
        Add<Lab>(lab, "water", Model("Brew", lab).GetComponent<MeshRenderer>(), "part", Particles(lab, "Bubbles"),
            "waterMat", Enumerable.Range(0, 4).Select(i => new Material { name = "Brew " + i }).ToArray());
    }

    /// <summary>A bottle standing upright (forward up); tipped past level it pours.</summary>
    public static WaterBottle Bottle(string name, Vector3 at)
    {
        GameObject bottle = Loose(name, at);
        bottle.transform.rotation = Quaternion.Euler(-90, 0, 0);
        ParticleSystem flow = Particles(bottle, name + "Flow");
        flow.tag = "Liquid";
        return Add<WaterBottle>(bottle, "amount", 2f, "flow_part", flow, "ass", Sound(bottle, Clip("pour", 1)), "waterObj", Model(name + "Water", bottle),
            "bottomPos", Obj("Bottom", bottle, new Vector3(0, 0, -0.1f)).transform, "topPos", Obj("Top", bottle, new Vector3(0, 0, 0.1f)).transform);
    }

    // ---- moving things ----
    static void MovingThings()
    {
        Vector3 s = Spot("Quarry");
        GameObject pool = Zone("Pool", s + Ahead(10, 3, 0), 4, "Water");
        pool.layer = 4; // the engine's Water layer
        Add<Water>(pool, "backPos", Obj("PoolBank", null, s + Ahead(10, 6, 0)).transform);
        GameObject stone = Loose("Stone", s + Ahead(2.5f), 0.5f);
        Add<MovableObject>(stone, "id", "stone");
        stone.AddComponent<MoveObject>();
        stone.AddComponent<Impact>();
        Add<ReturnAfterClipped>(stone, "setPos", Obj("StoneHome", null, stone.transform.position).transform);
        Zone("CaveIn", s + Ahead(6, -2, 1), 2).AddComponent<HitObject>();
        Add<Trigger_enable_object>(Zone("Tripwire", s + Ahead(4, 2, 0.2f)), "g_object", Model("Bridge", null, s + Ahead(14, 3, 0), false),
            "revert_overTime", true, "revert_time", 5f);
        GameObject barrel = Obj("Barrel", null, s + Ahead(8, -3, 1));
        Rigidbody body = barrel.AddComponent<Rigidbody>();
        body.isKinematic = true;
        Add<Cave_hades_barrels>(barrel, "rb", body, "col", Box(barrel, Vector3.one), "barellObj", Model("BarrelModel", barrel, default, false),
            "nots", new[] { new Notification { text = "The barrel floats.", color = Color.white } });
        barrel.GetComponent<BoxCollider>().enabled = false;
    }

    // ---- picture puzzle ----
    /// <summary>
    /// A 2×2 sliding picture seen from the side (its plane is y-z, viewed toward +x from the view
    /// spot; left is +z). A starts top right, B bottom right, C bottom left; the picture wants A top
    /// left, B top right, C bottom right, and the fourth, physical piece (on a shelf ahead of the
    /// view spot) bottom left. The frame to interact with stands ahead of the lane's spot.
    /// </summary>
    public static PicPuzzle PicturePuzzle(Vector3 s, Vector3 view)
    {
        GameObject board = Obj("PictureBoard", null, view + Ahead(0, 1.5f));
        PicPuzzle puzzle = board.AddComponent<PicPuzzle>();
        foreach (Vector3 bar in new[] { Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
            Box(Obj("Edge", board, bar * 0.3f), new Vector3(0.2f, bar.y == 0 ? 0.7f : 0.1f, bar.y == 0 ? 0.1f : 0.7f));
        Vector3 Slot(int row, int column) => new Vector3(0, row == 0 ? 0.125f : -0.125f, column == 0 ? 0.125f : -0.125f);
        GameObject Goal(string name, Vector3 slot) => Zone("Goal" + name, slot + Vector3.right * 0.3f, 0.1f, "Untagged", board);
        PicPuzzlePiece Piece(string name, Vector3 slot, Vector3 goal)
        {
            GameObject piece = Solid("Piece" + name, slot, 0.2f, board);
            return Add<PicPuzzlePiece>(piece, "goalObject", Goal(name, goal), "lightt", Obj("Glow", piece, false), "picPuzzle", puzzle);
        }
        PicPuzzlePiece[] pieces = { Piece("A", Slot(0, 1), Slot(0, 0)), Piece("B", Slot(1, 1), Slot(0, 1)), Piece("C", Slot(1, 0), Slot(1, 1)) };
        Add<PicPuzzlePiece>(Loose("PictureShard", view + Ahead(2), 0.2f), "goalObject", Goal("D", Slot(1, 0)), "physicalPiece", true,
            "pieceInPuzzlebox", Model("PieceD", board, Slot(1, 0), false), "picPuzzle", puzzle);
        GameObject frame = Solid("PictureFrame", s + Ahead(2), 1);
        Add<Interactable_parent>(frame, "parent", puzzle);
        Set(puzzle, "interactObject", frame, "currentlySelected", pieces[0], "allPieces", pieces,
            "playerPosObj", Obj("PictureView", null, view).transform, "id", "picture");
        return puzzle;
    }

    // ---- harp ----
    /// <summary>The harp before the wounded Phoenix, with the poppy the player looks at while playing.</summary>
    public static Harph_puzzle Harp(Vector3 s)
    {
        GameObject phoenix = Solid("Phoenix", s + Ahead(6, 3, 1), 1);
        phoenix.tag = "Bird";
        BirdSounds sounds = Add<BirdSounds>(phoenix, "hurtClips", Clips("phoenix_hurt", 1, 4), "singClips", Clips("phoenix_song", 1, 4),
            "flyClips", Clips("phoenix_wings", 1, 2), "speakAss", Sound(phoenix), "flyAss", Sound(phoenix));
        Add<Phoenix>(phoenix, "birdSound", sounds, "anim", phoenix.AddComponent<Animator>(), "moveAnim", Obj("Flight", phoenix).AddComponent<Animator>(),
            "moveObj", phoenix, "destinations", new[] { Obj("Perch1", null, s + Ahead(20, 5, 1)).transform, Obj("Perch2", null, s + Ahead(30, -5, 1)).transform });
        GameObject harp = Solid("Harp", s + Ahead(3), 1);
        AudioSource[] strings = Enumerable.Range(0, 3).Select(_ => Sound(harp)).ToArray();
        return Add<Harph_puzzle>(harp, "poppy", Obj("Poppy", null, s + Ahead(5, 2, 0.2f)).transform, "bird", phoenix.transform,
            "asss", strings, "ass", strings[0], "melodySounds", Clips("harp_note", 15), "failSounds", Clips("harp_fail", 2),
            "bottomAss", Sound(Obj("HarpBase", harp)));
    }
}
