/*
 * Drives world objects and puzzles through player input and simulated contacts. It then checks
 * three things: their visible state, the sound and text lines echoed into a shared writer, and
 * what their save hooks write into a fresh GameData. Each test starts with GoTo, which starts one
 * game per test and moves the player by entering a lane's pad trigger. Heard then searches
 * everything echoed so far. Small helpers wrap input (Cast, Use, Throw), lookups (Of, Effect) and
 * saving (Saved). Dispose detaches the echo before the base world is torn down.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// World objects and puzzles, driven as a player: the pads bring the player to a lane's spot, the
/// magic ray on Player.Fire, the hands on Player.HoldObject, contacts as the physics engine gives them.
/// </summary>
public class PuzzlesTests : World
{
    /// <summary>
    /// Collects every echoed line for the whole test and is never cleared, so Heard also matches
    /// earlier steps, and an Assert.False(Heard(...)) covers the whole test up to that point.
    /// </summary>
    readonly StringWriter seen = new StringWriter();

    /// <summary>A new game, the player on the lane's spot; what the player sees and hears is kept.</summary>
    void GoTo(string lane)
    {
        // Host.Echo equals this writer only after the first GoTo of this test. A later GoTo
        // therefore keeps the running game and its state and only moves the player. A fresh test
        // has its own writer, so its first GoTo always starts a new game.
        if (Host.Echo != seen) { NewGame(); Host.Echo = seen; }
        // The pad for a lane is the object named "To" plus the lane, e.g. GoTo("Ruins") enters
        // ToRuins.
        Host.TriggerEnter(Find("Player"), Find("To" + lane));
        Host.RunFrames(2);
    }

    /// <summary>
    /// A plain substring search, so "harp_fail" matches "[sound] harp_fail", and "harp_note1" would
    /// also match a later "harp_note12".
    /// </summary>
    bool Heard(string line) => seen.ToString().Contains(line);

    /// <summary>One shot of magic, then the hands rest.</summary>
    static void Cast()
    {
        // Fire is held for exactly one frame. The ten frames after release let the shot resolve,
        // so two Casts in a row are two separate shots, as the ruins test needs to hit the jar and
        // then the chain.
        Host.Hold("Player/Fire");
        Host.Frame();
        Host.Release("Player/Fire");
        Host.RunFrames(10);
    }

    /// <summary>
    /// The tests use HoldObject as a toggle: one Use picks up or interacts, the next lets go.
    /// </summary>
    static void Use() { Host.Press("Player/HoldObject"); Host.Frame(); }

    static void Throw() { Host.Press("Player/ThrowObject"); Host.Frame(); }

    static T Of<T>(string path) => Find(path).GetComponent<T>();

    /// <summary>
    /// Effects are read from the shared spawner's named, non-pooled particle systems, so a test
    /// sees whether that effect plays at all rather than checking a scene object.
    /// </summary>
    static ParticleSystem Effect(string name) => MasterpieceSingletons.main.spawnObject.noPoolParticles[name];

    static GameData Saved(params string[] paths)
    {
        // Starts from an empty GameData, so the result holds only what the named objects write; an
        // object that writes nothing leaves its collection empty, which Assert.Empty on puzzles
        // relies on.
        var data = new GameData();
        foreach (string path in paths)
            foreach (IDataPersistance p in Find(path).GetComponents<IDataPersistance>()) p.SaveData(data);
        return data;
    }

    public override void Dispose()
    {
        // Cleared before the base teardown so the finished test's writer stops receiving lines.
        Host.Echo = null;
        base.Dispose();
    }

    // ---- breaking ----

    [Fact]
    public void MagicBreaksTheJarThenTheChainBehindItAndBothStayBroken()
    {
        GoTo("Ruins");
        Cast();
        Assert.True(Heard("[sound] glass_break"));
        Assert.False(Find("JarBody").activeSelf);
        Assert.True(Effect("glass_destr").isPlaying);

        // With the jar gone, the second shot reaches the chain behind it.
        Cast();
        Assert.True(Heard("[sound] chain_break"));
        Assert.True(Effect("long_chain_part").isPlaying);
        // The lock deactivates only after a delay; half a second is enough for this check.
        Host.RunSeconds(0.5f);
        Assert.False(Find("ChainLock").activeSelf);

        // The jar and the lock save into different collections: broken_objects for the jar,
        // instabreak_onjects for the lock.
        GameData data = Saved("Jar", "ChainLock");
        Assert.Equal(new[] { "jar" }, data.broken_objects);
        Assert.Equal(new[] { "chain-lock" }, data.instabreak_onjects);
    }

    [Fact]
    public void AVaseBreaksOnlyOnAHardImpactRevealingItsReward()
    {
        GoTo("Pottery");
        Use();
        Assert.True(Heard("[sound] vase_clink"));
        Use();
        // The second Use dropped the vase, and this soft contact leaves it whole.
        Host.Collide(Find("Vase"), Find("PotteryWall"));
        Assert.True(Find("VaseModel").activeSelf);

        Use();
        Throw();
        // The same wall contact after a throw is hard enough to break it.
        Host.Collide(Find("Vase"), Find("PotteryWall"));
        Assert.True(Heard("[sound] vase_shatter"));
        Assert.False(Find("VaseModel").activeSelf);
        Assert.True(Find("VaseCoin").activeSelf);
        Assert.Equal(Find("Vase").transform.position, Find("VaseCoin").transform.position);
        // The vase object itself stays active for a short while after breaking and is gone by 0.7
        // s.
        Host.RunSeconds(0.7f);
        Assert.False(Find("Vase").activeSelf);
        Assert.Contains("vase", Saved("Vase").instabreak_onjects);
    }

    [Fact]
    public void AThrownBoulderWrecksTheUrnAndWoundsTargetsThatTheSpikesThenFinish()
    {
        GoTo("Arena");
        Use();
        Throw();
        Host.TriggerEnter(Find("Boulder"), Find("Urn"));
        Assert.True(Effect("destVaza_green_part").isPlaying);
        Assert.NotNull(GameObject.Find("Drachma(Clone)"));
        Assert.Contains("urn", Saved("Urn").instabreak_onjects);

        // 50 m/s does 125: health goes below zero, but only the next hit destroys.
        Host.TriggerEnter(Find("Boulder"), Find("Dummy"));
        // Dead and destroyed are separate states: health is already below zero while the renderer
        // still shows.
        Assert.True(Of<Target>("Dummy").Dead());
        Assert.True(Of<MeshRenderer>("Dummy").enabled);
        Host.TriggerEnter(Find("Spikes"), Find("Dummy"));
        Assert.False(Of<MeshRenderer>("Dummy").enabled);
        Assert.False(Of<Collider>("Dummy").enabled);
        Assert.True(Effect("wood_destr").isPlaying);
        // The saved damage entry keeps the negative health rather than being dropped.
        Assert.True(Saved("Dummy").damageable_objects["dummy"] < 0);

        Host.TriggerEnter(Find("Boulder"), Find("Skeleton"));
        Assert.Contains("death", Of<Animator>("Skeleton").triggersFired);
        // A boulder hit on the skeleton fires its death trigger and halts its navigation agent,
        // but it is not removed until the spikes hit.
        Assert.True(Of<UnityEngine.AI.NavMeshAgent>("Skeleton").isStopped);
        Host.TriggerEnter(Find("Spikes"), Find("Skeleton"));
        // The absence of the skeleton is checked only after a frame has passed.
        Host.Frame();
        Assert.Null(GameObject.Find("Skeleton"));
        Assert.True(Effect("skeleton_gore").isPlaying);

        // Loaded broken, the urn gives no second drachma.
        Host.Press("System/Quicksave");
        Host.Press("System/Quickload");
        // Three frames are given for the load to finish before checking.
        Host.RunFrames(3);
        // After the load no drachma clone exists: the old one is gone and the urn, loaded broken,
        // spawns none.
        Assert.Null(GameObject.Find("Drachma(Clone)"));
    }

    // ---- fire and light ----

    [Fact]
    public void ATorchLitAtTheBrazierLightsTheShroomAndBurnsTheCrateBitByBit()
    {
        GoTo("Camp");
        Use();
        // Using the camp shows the cauldron and hides the smoke.
        Assert.True(Find("CampCauldron").activeSelf);
        Assert.False(Find("CampSmoke").activeSelf);

        // Same game, since GoTo only restarts on a test's first call; the camp's state stays.
        GoTo("Torches");
        Use();
        Host.TriggerEnter(Find("Torch"), Find("Brazier"));
        // The brazier contact lights the torch's flame child, which then serves as the burning
        // object in later contacts.
        Assert.True(Find("TorchFlame").activeSelf);
        Host.TriggerEnter(Find("TorchFlame"), Find("Shroom"));
        Host.TriggerEnter(Find("TorchFlame"), Find("Lantern"));
        Assert.Contains("Shines", Of<Animator>("Shroom").triggersFired);
        Assert.True(Heard("[sound] shroom_shine"));
        Assert.True(Find("ShroomLight").activeSelf);
        Assert.False(Find("ShroomCap").activeSelf);

        // The smoke of the torch makes the stone face sneeze out its key.
        Host.ParticleCollide(Find("TorchSmoke"), Find("StoneFace"));
        // The key's body stops being kinematic, so physics can drop it.
        Assert.False(Of<Rigidbody>("FaceKey").isKinematic);
        Assert.True(Heard("[sound] acho"));
        Assert.True(Heard("The stone face sneezed something out!"));

        Host.TriggerEnter(Find("TorchFlame"), Find("Crate"));
        Assert.True(Find("CrateFire").activeSelf);
        Host.RunSeconds(1.1f);
        // Health is a private field read through Host.Get; after 1.1 s of burning it is expected
        // at 50.
        Assert.Equal(50f, Host.Get<float>(Of<Target>("Crate"), "health"));
        // The saved entry is the remaining burn time; after 1.1 s it must lie between 8.8 and 9.
        Assert.InRange(Saved("Crate").flameable_objects["crate-fire"], 8.8f, 9f);

        // The shroom shines for its time; the lantern stays lit.
        Host.RunSeconds(4f);
        // About 5.1 s after the touch the shroom's light is off again.
        Assert.False(Find("ShroomLight").activeSelf);
        Assert.True(Find("LanternLight").activeSelf);
        // By then the crate has burned through and its renderer is off.
        Assert.False(Of<MeshRenderer>("Crate").enabled);
    }

    [Fact]
    public void ABurningPlantStaysDryAgainstMagicTillWaterPutsItOut()
    {
        GoTo("Torches");
        Use();
        Host.TriggerEnter(Find("Torch"), Find("Brazier"));
        Host.TriggerEnter(Find("TorchFlame"), Find("Bush"));
        Host.TriggerEnter(Find("TorchFlame"), Find("SwampTree"));
        Plants bush = Of<Plants>("Bush");
        // The flame both dries the bush and sets it burning.
        Assert.True(bush.dried && bush.fireaspect);
        Assert.False(Of<Animator>("Bush").GetBool("Open"));
        Assert.True(Find("BushFire").activeSelf);
        Assert.True(Heard("[sound] bush_wither"));
        Assert.True(Of<SwampTrees>("SwampTree").fireaspect);
        Assert.True(Of<SwampTrees>("SwampTree").dried);
        Assert.True(Of<Animator>("SwampTree").GetBool("dried"));

        Host.RunSeconds(2.1f);
        // Witching is called directly after the wait; while burning, the bush stays dried and
        // saves true.
        bush.Witching();
        Assert.True(bush.dried);
        Assert.True(Saved("Bush").plants["bush"]);

        // The bottle's water particles reach the bush and put the fire out.
        Host.ParticleCollide(Find("BottleFlow"), Find("Bush"));
        Assert.False(Find("BushFire").activeSelf);
        Assert.False(bush.fireaspect);
        Assert.True(Heard("[sound] fire_sssh"));
        // Putting the fire out removes the bush-fire entry instead of storing a zero time.
        Assert.False(Saved("Bush").flameable_objects.ContainsKey("bush-fire"));
        Host.RunSeconds(2.1f);
        // The same wait and call now undries the bush, since it no longer burns.
        bush.Witching();
        Assert.False(bush.dried);
    }

    [Fact]
    public void AFireSavedBurningBurnsOnForTheTimeLeftWhenLoaded()
    {
        GoTo("Torches");
        // The spare torch is built at the origin, unlit, then given 20 s of saved burn time.
        Host.Build(() => Game.Torch("SpareTorch", Vector3.zero));
        GameData data = new GameData();
        data.flameable_objects.Add("sparetorch", 20f);
        Of<Flameable>("SpareTorch").LoadData(data);
        Host.RunSeconds(1f);
        Assert.True(Find("SpareTorchFlame").activeSelf);
        // One second later, 20 s minus about 1 s remains, hence the range 18.5 to 19.5.
        Assert.InRange(Saved("SpareTorch").flameable_objects["sparetorch"], 18.5f, 19.5f);
    }

    // ---- plants and magic ----

    [Fact]
    public void MagicRevivesTheWitheredTreeWhichBearsFruitThenWithersIt()
    {
        GoTo("Grove");
        Plants tree = Of<Plants>("PomegranateTree");
        // The first shot revives the withered tree.
        Cast();
        Assert.False(tree.dried);
        Assert.False(Of<Animator>("PomegranateTree").GetBool("dried"));
        Assert.False(Of<Animator>("TreeLeaves").GetBool("leafs"));
        Assert.True(Heard("[sound] pomegranatetree_bloom"));
        // A revived tree writes no plants entry; the withered one later writes false.
        Assert.False(Saved("PomegranateTree").plants.ContainsKey("pomegranatetree"));
        Host.Press("System/Quicksave");
        Host.RunFrames(2);
        Host.Press("System/Quickload");
        Host.RunFrames(3);
        // The component is looked up again after the load rather than reusing the earlier
        // reference.
        tree = Of<Plants>("PomegranateTree");
        Assert.False(tree.dried);

        Cast();
        // A second shot while the tree stands revived does not wither it.
        Assert.False(tree.dried);
        Host.RunSeconds(3f);
        // Three seconds after that, the fruit has appeared.
        Assert.True(Find("Pomegranate").activeSelf);
        Cast();
        // A third shot withers it with sound, smoke and a saved false.
        Assert.True(tree.dried);
        Assert.True(Heard("[sound] pomegranatetree_wither"));
        Assert.True(Effect("smoke").isPlaying);
        Assert.False(Saved("PomegranateTree").plants["pomegranatetree"]);
    }

    [Fact]
    public void MagicWithersTheSwampTreeRaisesTheLekninAndOpensTheFlower()
    {
        GoTo("Swamp");
        Cast();
        Assert.True(Of<SwampTrees>("SwampTree").dried);
        Assert.True(Of<Animator>("SwampTree").GetBool("dried"));
        Assert.True(Heard("[sound] swamp_wither"));

        // The leknin rises at once: nothing holds it down from the start.
        GoTo("Lilies");
        Cast();
        Assert.True(Of<Animator>("Leknin").GetBool("Open"));
        // Rising stops the leknin's bubbles.
        Assert.False(Find("LekninBubbles").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Heard("[sound] leknin_float"));
        Assert.True(Saved("Leknin").plants.ContainsKey("leknin"));
        // It goes back on its own after its 5 s.
        Host.RunSeconds(4.5f);
        // Checked on both sides of the time limit: still open at 4.5 s and closed at 5 s.
        Assert.True(Of<Animator>("Leknin").GetBool("Open"));
        Host.RunSeconds(0.5f);
        Assert.False(Of<Animator>("Leknin").GetBool("Open"));

        GoTo("Meadow");
        Cast();
        // A shot opens the flower; a second shot 2 s later closes it.
        Assert.True(Of<Animator>("Flower").GetBool("open"));
        Assert.True(Heard("[sound] flower_bloom"));
        Host.RunSeconds(2f);
        Cast();
        Assert.False(Of<Animator>("Flower").GetBool("open"));
    }

    // ---- water ----

    [Fact]
    public void ATippedBottlePoursTillEmptyAndRefillsInThePool()
    {
        GoTo("Spring");
        Use();
        ParticleSystem flow = Of<ParticleSystem>("Bottle/BottleFlow");
        // Held upright, the bottle does not pour.
        Assert.False(flow.isPlaying);

        // Turning the held bottle over; the mouse then comes to rest (a tiny delta, as the
        // stand-in device releases at zero).
        Host.Hold("Player/Rotate");
        // Two frames of a large vertical look while Rotate is held turn the bottle over.
        Host.Hold("Player/Look", new Vector2(0, 100));
        Host.RunFrames(2);
        Host.Hold("Player/Look", new Vector2(0, 0.001f));
        Host.Release("Player/Rotate");
        Host.Frame();
        Assert.True(flow.isPlaying);
        Assert.True(Heard("[sound] pour"));

        Host.RunSeconds(2f);
        // Two seconds of pouring empty it: the flow stops and its water mesh hides.
        Assert.False(flow.isPlaying);
        Assert.False(Find("BottleWater").activeSelf);

        Host.TriggerEnter(Find("Bottle"), Find("Pool"));
        // The pool contact refills it with a water_take sound.
        Assert.True(Heard("[sound] water_take"));
        Assert.True(Find("BottleWater").activeSelf);
        Host.Frame();
        // Still tipped, it starts pouring again a frame later.
        Assert.True(flow.isPlaying);
    }

    [Fact]
    public void ThreeHerbsBrewThePotionThatFillsTheFlask()
    {
        GoTo("Lab");
        for (int i = 1; i <= 3; i++)
        {
            // Take the herb, drop it into the cauldron.
            Use();
            // Each herb takes two Uses, one to pick it up and one to let go, then the herb reaches
            // the cauldron.
            Use();
            Host.TriggerEnter(Find("Herb" + i), Find("Cauldron"));
            Host.Frame();
            if (i == 2)
            {
                // Dipping the flask after only two herbs leaves it empty.
                Host.TriggerEnter(Find("Flask"), Find("Cauldron"));
                Assert.False(Find("Flask/Liquid").activeSelf);
            }
        }
        // A fourth herb is used up too; the brew keeps its last colour.
        Host.Build(() => Game.Loose("Herb4", Vector3.zero).tag = "Ingredient");
        Host.TriggerEnter(Find("Herb4"), Find("Cauldron"));
        Host.Frame();
        Assert.Null(GameObject.Find("Herb4"));
        // StartsWith allows for Unity naming the instanced material with an " (Instance)" suffix.
        Assert.StartsWith("Brew 3", Of<MeshRenderer>("Brew").material.name);
        Assert.True(Heard("Mixture seems to be done, what will I carry it in?"));

        Use();
        // Once the brew is done the dip fills the flask and plays the same water_take sound as the
        // pool.
        Host.TriggerEnter(Find("Flask"), Find("Cauldron"));
        Assert.True(Find("Flask/Liquid").activeSelf);
        Assert.True(Heard("[sound] water_take"));
        Use();
        Use();
        Host.Frame();
        // Two more Uses and a frame later the flask no longer exists.
        Assert.Null(GameObject.Find("Flask"));

        // The fountain behind is in reach now: its spray fills the channel.
        Use();
        Assert.True(Of<ParticleSystem>("Fountain").isPlaying);
        Host.ParticleCollide(Find("Fountain"), Find("Channel"));
        Assert.True(Of<MeshRenderer>("ChannelWater").enabled);
    }

    [Fact]
    public void ABodyTheWaterIgnoresStaysWhereItFloats()
    {
        GoTo("Quarry");
        // The raft is built at the pool's centre with the ignoreWater tag.
        Host.Build(() => Game.Loose("Raft", Find("Pool").transform.position).tag = "ignoreWater");
        Host.TriggerEnter(Find("Raft"), Find("Pool"));
        Host.TriggerStay(Find("Raft"), Find("Pool"));
        // Neither enter nor stay moves it.
        Assert.Equal(Find("Pool").transform.position, Find("Raft").transform.position);
    }

    // ---- moving things ----

    [Fact]
    public void AThrownStoneRumblesWhileItMovesAndComesBackFromThePool()
    {
        GoTo("Quarry");
        // Gathers the audio sources of every sound whose name starts with stones_rumble, so later
        // checks catch whichever variant plays.
        AudioSource[] rumbles = MasterpieceSingletons.main.audioManager.sounds.Where(x => x.name.StartsWith("stones_rumble")).Select(x => x.source).ToArray();
        Vector3 home = Find("StoneHome").transform.position;
        Use();
        Throw();
        Host.RunFrames(4);
        // Four frames into the throw at least one rumble plays.
        Assert.Contains(rumbles, r => r.isPlaying);
        Host.Collide(Find("Stone"), Find("Ground"));
        Assert.True(Heard("[sound] wood_drop"));

        Host.TriggerEnter(Find("Stone"), Find("Pool"));
        // Falling into the pool puts the stone back at StoneHome.
        Assert.Equal(home, Find("Stone").transform.position);
        Host.RunFrames(10);
        Assert.DoesNotContain(rumbles, r => r.isPlaying);

        GameData data = Saved("Stone");
        // The stone is moved away before loading, so the assert proves LoadData put back the saved
        // position.
        Find("Stone").transform.position = Vector3.zero;
        Of<MovableObject>("Stone").LoadData(data);
        Assert.Equal(data.movableObjects["stone"].position, Find("Stone").transform.position);

        // Stones whose id was left blank get one each.
        var blank = new MovableObject[2];
        // Two rocks are built with their id set to blank through Host.Set; each must end up with
        // its own id.
        Host.Build(() => { for (int i = 0; i < 2; i++) blank[i] = Host.Set(Game.Solid("Rock" + i, Vector3.zero).AddComponent<MovableObject>(), "id", ""); });
        Assert.NotEqual(blank[0].id, blank[1].id);
    }

    [Fact]
    public void QuarryTriggersCrashShowTheBridgeForAWhileAndFloatTheBarrel()
    {
        GoTo("Quarry");
        // The barrel starts inert, with its collider off.
        Assert.False(Of<Collider>("Barrel").enabled);
        Host.RunSeconds(6f);
        // After six seconds it turns into a physics body with collider and model.
        Assert.True(Of<Collider>("Barrel").enabled);
        Assert.False(Of<Rigidbody>("Barrel").isKinematic);
        Assert.True(Find("BarrelModel").activeSelf);
        Host.TriggerEnter(Find("Barrel"), Find("Pool"));
        Assert.True(Heard("The barrel floats."));

        Host.TriggerEnter(Find("Stone"), Find("CaveIn"));
        Assert.True(Heard("[sound] stones_crash"));
        Assert.True(Effect("stone_boom").isPlaying);

        Host.TriggerEnter(Find("Player"), Find("Tripwire"));
        Assert.True(Find("Bridge").activeSelf);
        Host.RunSeconds(5f);
        Assert.False(Find("Bridge").activeSelf);
        // A second trip does nothing; the bridge shows only once.
        Host.TriggerEnter(Find("Player"), Find("Tripwire"));
        Assert.False(Find("Bridge").activeSelf);
    }

    // ---- picture puzzle ----

    /// <summary>Pushes the selected piece one step; the physics engine reports it reaching its goal mid-slide.</summary>
    static void Slide(float x, float y, string piece)
    {
        // Jump comes before each push. In the test body a Move alone only changes which piece
        // glows, and Jump then Move on a blocked piece selects the blocker instead.
        Host.Press("Player/Jump");
        Host.Press("Player/Move", new Vector2(x, y));
        Host.RunFrames(10);
        Host.TriggerEnter(Find("Piece" + piece), Find("Goal" + piece));
        Host.RunFrames(15);
    }

    [Fact]
    public void ThePictureSlidesTogetherButIsDoneOnlyWithItsMissingPiece()
    {
        // The piece brought before the blocks are in place isn't taken; it is put back down.
        GoTo("Shelf");
        Use();
        Host.TriggerEnter(Find("PictureShard"), Find("GoalD"));
        Host.Frame();
        // Before the blocks are in place, the shard's arrival at GoalD leaves piece D hidden.
        Assert.False(Find("PieceD").activeSelf);
        Use();

        GoTo("Gallery");
        // Using the board opens its view: the frame hides, looking is off and piece A glows as the
        // first selection.
        Use();
        PicPuzzle picture = Of<PicPuzzle>("PictureBoard");
        Assert.False(Find("PictureFrame").activeSelf);
        Assert.False(Of<PlayerLook>("Player").enabled);
        Assert.True(Find("PieceA/Glow").activeSelf);

        Slide(-1, 0, "A");
        // Sliding A left puts it at local (0, 0.125, 0.125).
        Assert.Equal(new Vector3(0, 0.125f, 0.125f), Find("PieceA").transform.localPosition);
        Host.Press("Player/Move", new Vector2(0, -1));
        Assert.True(Find("PieceC/Glow").activeSelf);
        // C can't go right while B is there: the push selects B instead.
        Host.Press("Player/Jump");
        Host.Press("Player/Move", new Vector2(1, 0));
        Assert.True(Find("PieceB/Glow").activeSelf);
        Slide(0, 1, "B");
        // Two selection moves, left then down, return the glow to C before its slide.
        Host.Press("Player/Move", new Vector2(-1, 0));
        Host.Press("Player/Move", new Vector2(0, -1));
        Slide(1, 0, "C");

        // All slid in place: the view closes, but the picture waits for its piece.
        Assert.Equal("The piece is still missing", MasterpieceSingletons.main.uIElements.brief.text);
        Assert.True(Of<PlayerLook>("Player").enabled);
        // Solved slides alone save nothing for the picture.
        Assert.Empty(Saved("PictureBoard").puzzles);
        GoTo("Gallery");
        Host.RunSeconds(4f);
        // Four seconds on, a Use shows the same message and the frame instead of reopening the
        // view.
        Use();
        Assert.Equal("The piece is still missing", MasterpieceSingletons.main.uIElements.brief.text);
        Assert.True(Find("PictureFrame").activeSelf);

        GoTo("Shelf");
        Use();
        Host.TriggerEnter(Find("PictureShard"), Find("GoalD"));
        Host.Frame();
        Assert.Null(GameObject.Find("PictureShard"));
        Assert.True(Find("PieceD").activeSelf);
        // Only with the shard placed does the board save "picture".
        Assert.Equal(new[] { "picture" }, Saved("PictureBoard").puzzles);
    }

    // ---- harp ----

    const string HarpKeys = "WASDQEZXC";

    [Fact]
    public void FifteenNotesOnTheKeysTheHarpAsksCureThePhoenix()
    {
        GoTo("Music");
        Use();
        Assert.True(Heard("[sound] lyre"));
        GoTo("Chamber");
        Harph_puzzle harp = Of<Harph_puzzle>("Harp");
        Use();
        Assert.False(Of<PlayerLook>("Player").enabled);
        for (int i = 1; i <= 15; i++)
        {
            // pickedKey is a private, 1-based index into HarpKeys, so key 3 means 'S'.
            int key = Host.Get<int>(harp, "pickedKey");
            Assert.True(Find("QTE " + HarpKeys[key - 1]).activeSelf);
            Host.Press("Player/" + HarpKeys[key - 1]);
            Host.Frame();
            // A stray key in the pause after a right note changes nothing.
            Host.Press("Player/" + HarpKeys[key % 9]);
            Host.RunSeconds(0.6f);
            Assert.True(Heard("[sound] harp_note" + i));
        }
        // cured is private and read through Host.Get.
        Assert.True(Host.Get<bool>(Of<Phoenix>("Phoenix"), "cured"));
        Assert.True(Of<Animator>("Phoenix").GetBool("Cured"));
        Assert.False(Heard("harp_fail"));
        // The player gets looking back only after about 20 s.
        Host.RunSeconds(20.2f);
        Assert.True(Of<PlayerLook>("Player").enabled);

        // After its rest it flies off once and lands on a perch.
        Host.RunSeconds(22);
        Vector3 at = Find("Phoenix").transform.position;
        // After its rest the phoenix must stand within 1 unit of one of the two perches and not be
        // flying.
        Assert.Contains(new[] { "Perch1", "Perch2" }, perch => Vector3.Distance(Find(perch).transform.position, at) < 1);
        Assert.False(Of<Animator>("Phoenix").GetBool("Flying"));
    }

    [Fact]
    public void AWrongHarpKeyFailsWithASoundAndJumpLeaves()
    {
        GoTo("Chamber");
        Harph_puzzle harp = Of<Harph_puzzle>("Harp");
        Use();
        int key = Host.Get<int>(harp, "pickedKey");
        // The same next-key trick presses a wrong key first.
        Host.Press("Player/" + HarpKeys[key % 9]);
        Host.RunSeconds(4.2f);
        Assert.True(Heard("[sound] harp_fail"));
        Assert.False(Heard("harp_note1"));
        // A wrong key plays harp_fail and gives the player back looking within 4.2 s, without
        // curing the phoenix.
        Assert.True(Of<PlayerLook>("Player").enabled);
        Assert.False(Host.Get<bool>(Of<Phoenix>("Phoenix"), "cured"));

        Use();
        Assert.False(Of<PlayerLook>("Player").enabled);
        Host.Press("Player/Jump");
        Host.Frame();
        Assert.True(Of<PlayerLook>("Player").enabled);
        // Jump during a second session leaves it at once, restoring both look and movement.
        Assert.True(Of<PlayerMovementAdvanced>("Player").enabled);
    }

    // ---- the hand's game ----

    /// <summary>The player's pick that beats each of the hand's (rock 0, paper 1, scissors 2): paper, scissors, rock.</summary>
    static readonly string[] Beats = { "Player/Flash", "Player/ThrowObject", "Player/Fire" };

    [Fact]
    public void TheHandPlaysRockPaperScissorsAndTheBeatingPickWins()
    {
        GoTo("Hand");
        Host.TriggerEnter(Find("Player"), Find("HellHand"));
        // Walking into the hand's trigger fires its attack.
        Assert.Contains("attack", Of<Animator>("HellHand").triggersFired);
        Use();
        HellHand hand = Of<HellHand>("HellHand");
        // Use starts the game: the hands switch from Gun to the rock-paper-scissors script.
        Assert.True(Of<Player_RockPaperScissors>("Hands").enabled);
        Assert.False(Of<Gun>("Hands").enabled);

        // currentPick is the hand's private pick; Beats maps it to the input that beats it.
        Host.Press(Beats[Host.Get<int>(hand.rps_state, "currentPick")]);
        Host.RunSeconds(3f);
        // A win sets win to 1 after 3 s; 2 s later the game ends, win becomes 2 and the Gun is
        // back.
        Assert.Equal(1, Of<Animator>("HellHand").GetInteger("win"));
        Host.RunSeconds(2f);
        Assert.False(hand.rps);
        Assert.True(Of<Gun>("Hands").enabled);
        Assert.Equal(2, Of<Animator>("HellHand").GetInteger("win"));
    }

    [Fact]
    public void ATiedPickOrNoPickIsNoWinAndWalkingAwayEndsTheGame()
    {
        GoTo("Hand");
        HellHand hand = Of<HellHand>("HellHand");
        Use();
        // The same pick as the hand's: a draw counts as no win.
        Host.Press(Beats[(Host.Get<int>(hand.rps_state, "currentPick") + 2) % 3]);
        Host.RunSeconds(3f);
        // A draw leaves win at -1 or 0.
        Assert.InRange(Of<Animator>("HellHand").GetInteger("win"), -1, 0);
        Host.RunSeconds(2f);

        // A round with no pick pressed also gives no win.
        Use();
        Host.RunSeconds(3f);
        Assert.InRange(Of<Animator>("HellHand").GetInteger("win"), -1, 0);
        Host.RunSeconds(2f);

        Use();
        Assert.True(hand.rps);
        Host.TriggerExit(Find("Player"), Find("HellHand"));
        // Leaving the hand's trigger ends the game at once and gives the Gun back.
        Assert.False(hand.rps);
        Assert.True(Of<Gun>("Hands").enabled);
    }
}
