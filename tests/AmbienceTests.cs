/*
 * Drives a running game through Host by pressing actions, entering triggers and advancing frames
 * and seconds, then checks sound, music, day and night, spawners, pools, graphics and menus on the
 * resulting objects, reading private members by name through Host.Get. Each test first calls Start
 * or Launch; Start begins a new game and points Host.Echo at the seen writer, which Dispose
 * detaches before base.Dispose runs. StandAt, Press and GoToMarsh move the player or act and then
 * run frames, so the asserts that follow see the game after its updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sound and music, day and night, spawning, pooling and graphics, as the player meets them in the
/// Forest's glade and the open Marsh; sources, lights, render settings and pools hold the results.
/// </summary>
public class AmbienceTests : World
{
    /// <summary>
    /// Gathers Host's echo output once Start sets Host.Echo; the first test counts the "[sound]
    /// ..." lines in it.
    /// </summary>
    readonly StringWriter seen = new StringWriter();

    static MasterpieceSingletons Main => MasterpieceSingletons.main;
    static GameObject Player => Main.playerManager.player;
    /// <summary>
    /// Music source for the music test, read from the music manager's member asss through Host.Get.
    /// </summary>
    static AudioSource Music => Host.Get<AudioSource>(Main.musicManager, "asss");
    /// <summary>
    /// Array.Find gives null for a name missing from audioManager.sounds, and .source then throws,
    /// so each name passed must exist.
    /// </summary>
    static AudioSource Sound(string name) => Array.Find(Main.audioManager.sounds, s => s.name == name).source;

    /// <summary>A new game, with what the player sees and hears from here on kept.</summary>
    void Start()
    {
        NewGame();
        // Set after NewGame, so seen holds only the echo lines written from here on.
        Host.Echo = seen;
    }

    /// <summary>The player stands on a spot, facing +z.</summary>
    static void StandAt(Vector3 spot)
    {
        Player.transform.position = spot;
        Main.playerManager.playerLook.RotateCamera(0, 0);
        // Two frames let the game's updates see the new spot before the caller asserts.
        Host.RunFrames(2);
    }

    static void Press(string action)
    {
        Host.Press(action);
        // One frame so the pressed action is handled before the caller asserts.
        Host.Frame();
    }

    /// <summary>The path from the Forest's glade to the Marsh.</summary>
    static void GoToMarsh()
    {
        Host.TriggerEnter(Player, Find("MarshPath"));
        Host.RunSeconds(1);
        // The active scene name shows the one-second change is done, so later Find calls reach
        // Marsh objects.
        Assert.Equal("Marsh", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public override void Dispose()
    {
        // Cleared first so the echo stops writing into this test's writer once the test ends.
        Host.Echo = null;
        base.Dispose();
    }

    [Fact]
    public void SoundsPlayStopAndSitWhereTheyHappen()
    {
        Start();
        // Twenty frames of forward movement start the footsteps; after release, sixty frames are
        // allowed for them to stop.
        Host.Hold("Player/Move", new Vector2(0, 1));
        Host.RunFrames(20);
        Assert.True(Sound("footsteps").isPlaying);
        Host.Release("Player/Move");
        Host.RunFrames(60);
        Assert.False(Sound("footsteps").isPlaying);

        Host.Hold("UI/CircleMenu");
        Host.Frame();
        Assert.True(Sound("radial_menu").isPlaying);
        // The radial-menu sound comes from the audio manager, which must sit within 0.1 of the
        // player.
        Assert.InRange(Vector3.Distance(Player.transform.position, Main.audioManager.transform.position), 0f, 0.1f);
        Host.Release("UI/CircleMenu");
        Host.Frame();

        StandAt(Game.HarpStop);
        Press("Player/HoldObject");
        AudioSource harp = Find("GladeHarp").GetComponent<AudioSource>();
        Assert.True(harp.isPlaying);
        Assert.StartsWith("harp", harp.clip.name);

        GameObject door = Find("BigDoor");
        // BigDoorSound with 0 and then 1 leaves the open clip; another 1 after 8.1 s gives the
        // close clip.
        Host.Send(door, "BigDoorSound", 0);
        Host.Send(door, "BigDoorSound", 1);
        Assert.Equal("big_door_open", door.GetComponent<AudioSource>().clip.name);
        Host.RunSeconds(8.1f);
        Host.Send(door, "BigDoorSound", 1);
        Assert.Equal("big_door_close", door.GetComponent<AudioSource>().clip.name);

        Press("UI/Pause");
        Host.Click(Find("PauseMenu/Resume"));
        // Clicking Resume in the pause menu plays ui_click on the game canvas's source.
        Assert.Equal("ui_click", Main.gameCanvas.GetComponent<AudioSource>().clip.name);
        Assert.True(Main.gameCanvas.GetComponent<AudioSource>().isPlaying);

        GoToMarsh();
        AudioSource ambience = Find("MarshAmbience").GetComponent<AudioSource>();
        // Three clip lengths in a row, checking at the start of each that the ambience still
        // plays.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(ambience.isPlaying);
            Host.RunSeconds(ambience.clip.length);
        }
        // Whole lines are compared, so only lines that are exactly "[sound] frogs", "[sound]
        // crickets" or "[sound] wind" count towards the four.
        Assert.Equal(4, seen.ToString().Split('\n').Count(l => l is "[sound] frogs" or "[sound] crickets" or "[sound] wind"));
    }

    [Fact]
    public void AnUnknownSoundNameIsLoggedAndTheGameGoesOn()
    {
        Start();
        GameObject hands = Main.playerManager.handsAnim.gameObject;
        // A name not among the sounds makes the game throw; Host.Exceptions must then hold exactly
        // one NullReferenceException.
        Host.Send(hands, "PlaySound", "book_opne");
        Host.RunFrames(5);
        Assert.IsType<NullReferenceException>(Assert.Single(Host.Exceptions));

        // The correct name still plays afterwards, so the earlier exception did not stop the game.
        Host.Send(hands, "PlaySound", "book_open");
        Host.Frame();
        Assert.True(Sound("book_open").isPlaying);
        // The world is forgotten, and with it the logged exception the test made on purpose.
        Host.Reset(Data);
    }

    [Fact]
    public void VariantPitchesStayAndEverySoundPlaysFromTheManager()
    {
        Start();
        AudioManager audio = Main.audioManager;
        audio.Play3DVariants("fire_sssh", new Vector3(5, 0, 5), 1.2f);
        Assert.True(Sound("fire_sssh").isPlaying);
        // The gun_shot source is checked at the very spot passed for fire_sssh.
        Assert.Equal(new Vector3(5, 0, 5), Sound("gun_shot").transform.position);
        audio.Stop("fire_sssh");
        Assert.False(Sound("fire_sssh").isPlaying);
        audio.Play("fire_sssh");
        // After Stop and a plain Play, the 1.2 pitch set by Play3DVariants is still on the source.
        Assert.Equal(1.2f, Sound("fire_sssh").pitch);

        audio.PlayVariants("shroom_shine", 0.8f);
        // PlayVariants writes 0.8 into the sound entry itself, while checkpoint2 stays at 1.
        Assert.Equal(0.8f, Array.Find(audio.sounds, s => s.name == "shroom_shine").pitch);
        Assert.Equal(1f, Sound("checkpoint2").pitch);
    }

    [Fact]
    public void MusicFadesBetweenPlaylistsAndStopsWithAFade()
    {
        Start();
        Host.RunSeconds(10.2f);
        // At 10.2 s the Forest theme plays at 0.8, compared to three decimals.
        Assert.Equal("Forest theme", Music.clip.name);
        Assert.Equal(0.8f, Music.volume, 3);

        // Each fade takes its 5 s: half way, half the volume.
        Host.TriggerEnter(Player, Find("CaveMusic"));
        // 2.5 s into the 5 s fade-out: 0.8 × 0.5 = 0.4, hence the range 0.35 to 0.45.
        Host.RunSeconds(2.5f);
        Assert.InRange(Music.volume, 0.35f, 0.45f);
        // 2.5 + 2.55 = 5.05 s, just past the fade-out, so the Hades theme is on and fading in.
        Host.RunSeconds(2.55f);
        Assert.Equal("Hades theme", Music.clip.name);
        Assert.True(Music.isPlaying);
        Host.RunSeconds(2.5f);
        Assert.InRange(Music.volume, 0.35f, 0.45f);
        // Another 2.5 + 2.6 = 5.1 s brings the fade-in back up to 0.8.
        Host.RunSeconds(2.6f);
        Assert.Equal(0.8f, Music.volume, 3);

        Host.Send(Main.audioManager.gameObject, "FadeOutStopMusic");
        Host.RunFrames(5);
        // Five frames in, the fade-out has begun but not ended, so the volume lies between 0.5 and
        // 0.8.
        Assert.InRange(Music.volume, 0.5f, 0.8f);
        Host.RunSeconds(5);
        Assert.Equal(0f, Music.volume);
        // A further minute shows the volume stays at 0 and the source is stopped.
        Host.RunSeconds(60);
        Assert.Equal(0f, Music.volume);
        Assert.False(Music.isPlaying);
    }

    /// <summary>
    /// Spawned skeletons are told apart from placed ones by their "Skeleton(Clone)" name.
    /// </summary>
    static EnemyTarget[] Skeletons() => UnityEngine.Object.FindObjectsOfType<EnemyTarget>().Where(s => s.name == "Skeleton(Clone)").ToArray();

    static float Hour(DayNightCycle cycle) => Host.Get<float>(cycle, "timeOfDay");

    /// <summary>The sun on two frames running (a sun that flips shows on one of them): x follows the
    /// hour, y and z stay as placed.</summary>
    static void AssertSun(DayNightCycle cycle)
    {
        // Runs the assert, then a frame, twice. Expected x is Lerp(-90, 720, hour / 54): at hour
        // 8, -90 + 810 × 8 / 54 = 30 degrees.
        for (int i = 0; i < 2; i++, Host.Frame())
            Assert.InRange(Quaternion.Angle(Find("Sun").transform.rotation, Quaternion.Euler(Mathf.Lerp(-90, 720, Hour(cycle) / 54), -30, 0)), 0f, 0.1f);
    }

    [Fact]
    public void DayAndNightTurnTheSunAndTheClockAndBringSkeletonsAtNight()
    {
        Start();
        GoToMarsh();
        DayNightCycle cycle = Find("DayNightCycle").GetComponent<DayNightCycle>();
        // The clock text is shown in playerAmmo.
        Assert.Equal("08:00", Main.uIElements.playerAmmo.text);
        AssertSun(cycle);
        Assert.False(Main.gameManager.isNight);

        // At this speed the asserts below give about one hour per second: 11.2 + 0.3 = 11.5 s
        // takes 08:00 to about 19.5.
        Host.Set(cycle, "sunRotationSpeed", 1f);
        // Night falls while the player is off the ground: no spot to spawn on, and the game goes on.
        Vector3 spawn = Player.transform.position;
        Player.transform.position = new Vector3(0, 0, 1000);
        Host.RunSeconds(11.2f);
        Assert.Empty(Skeletons());
        Player.transform.position = spawn;
        Host.RunSeconds(0.3f);
        Assert.InRange(Hour(cycle), 19.4f, 19.6f);
        Assert.True(Main.gameManager.isNight);
        string[] clock = Main.uIElements.playerAmmo.text.Split(':');
        // Clock minutes minus hour × 60 must lie in [-1, 0]: at hour 19.5 (1170 minutes), 19:29
        // gives -1 and 19:30 gives 0, so the clock shows whole minutes and never runs ahead of the
        // hour.
        Assert.InRange(int.Parse(clock[0]) * 60 + int.Parse(clock[1]) - Hour(cycle) * 60, -1f, 0f);
        AssertSun(cycle);
        // Fog, sky and equator colours must equal the cycle's gradients at hour / 24, here about
        // 19.5 / 24 ≈ 0.81.
        Assert.Equal(Host.Get<Gradient>(cycle, "fogColor").Evaluate(Hour(cycle) / 24), RenderSettings.fogColor);
        Assert.Equal(Host.Get<Gradient>(cycle, "skyColor").Evaluate(Hour(cycle) / 24), RenderSettings.ambientSkyColor);
        Assert.Equal(Host.Get<Gradient>(cycle, "equatorColor").Evaluate(Hour(cycle) / 24), RenderSettings.ambientEquatorColor);

        EnemyTarget[] skeletons = Skeletons();
        // Ten skeletons come at night, each 75 to 300 from the player.
        Assert.Equal(10, skeletons.Length);
        Assert.All(skeletons, s => Assert.InRange(Vector3.Distance(s.transform.position, Player.transform.position), 75f, 300f));

        // 19.5 + 10.6 = 30.1, which wraps past 24 to about 6.1, so day is back.
        Host.RunSeconds(10.6f);
        Assert.InRange(Hour(cycle), 6f, 6.2f);
        Assert.False(Main.gameManager.isNight);
        AssertSun(cycle);
    }

    [Fact]
    public void SpawnersScatterAroundThePlayerAndBringFarOnesBack()
    {
        Start();
        GoToMarsh();
        Host.RunFrames(30);
        GameObject[] Bushes() => UnityEngine.Object.FindObjectsOfType<MeshRenderer>()
            .Where(r => r.name.StartsWith("Bush") || r.name.StartsWith("DeadTree")).Select(r => r.gameObject).ToArray();
        // Twenty bushes and dead trees lie 75 to 300 from the player, and no skeletons come by
        // day.
        Assert.Equal(20, Bushes().Length);
        Assert.All(Bushes(), b => Assert.InRange(Vector3.Distance(b.transform.position, Player.transform.position), 75f, 300f));
        Assert.Empty(Skeletons());

        Player.transform.position = new Vector3(300, 0, 0);
        // Right after the 300 step along x, some bush is farther than 300; one frame later all 20
        // are back within 300.
        Assert.Contains(Bushes(), b => Vector3.Distance(b.transform.position, Player.transform.position) > 300);
        Host.Frame();
        Assert.Equal(20, Bushes().Length);
        Assert.All(Bushes(), b => Assert.InRange(Vector3.Distance(b.transform.position, Player.transform.position), 0f, 300f));

        int Frogs() => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Frog(Clone)");
        // One frog at first, a second one after 20 s.
        Assert.Equal(1, Frogs());
        Host.RunSeconds(20);
        Assert.Equal(2, Frogs());

        // A save made off the ground loads with nothing to spawn on; back on it, the bushes come.
        Player.transform.position = new Vector3(0, 0, 1000);
        // Quicksave and quickload with the player at z 1000; three frames later no bushes exist,
        // and 30 frames back at the origin bring all 20 again.
        Press("System/Quicksave");
        Press("System/Quickload");
        Host.RunFrames(3);
        Assert.Empty(Bushes());
        Player.transform.position = Vector3.zero;
        Host.RunFrames(30);
        Assert.Equal(20, Bushes().Length);
    }

    [Fact]
    public void AShotDummyBleedsAndLeavesAPooledDecal()
    {
        Start();
        GoToMarsh();
        Host.RunSeconds(0.5f); // weapons switch only once the first switch's half second is over
        StandAt(Game.RangeStop);
        Host.TriggerEnter(Player, Find("GunPickup"));
        // Walking into GunPickup, then 0.6 s before the first shot.
        Host.RunSeconds(0.6f);
        GameObject dummy = Find("Dummy");

        Press("Player/Fire");
        // The first shot plays exactly one of the three blood effects.
        Assert.Single(new[] { "blood_sprunk", "blood_splash", "blood_smoke" }, n => Main.spawnObject.noPoolParticles[n].isPlaying);
        Host.RunSeconds(0.6f);
        Press("Player/Fire");
        Host.Frame();

        // Compared with == so that a destroyed Object counts as null after the second shot.
        Assert.True(dummy == null);
        // The gore effects sit 1.5 up and 4 ahead of the range stop; the decal lands below them at
        // y 0.
        Vector3 guts = Game.RangeStop + new Vector3(0, 1.5f, 4);
        foreach (string part in new[] { "blood_explosion", "skeleton_gore", "gore_guts" })
        {
            Assert.True(Main.spawnObject.noPoolParticles[part].isPlaying);
            Assert.Equal(guts, Main.spawnObject.noPoolParticles[part].transform.position);
        }
        // Exactly one blood decal is taken from its pool and made a child of the Ground.
        Assert.Equal(1, Main.objectPooler.bloodSplatterDecal_pool.CountActive);
        Transform decal = Decals(Find("Ground"), "BloodSplatter(Clone)").Single();
        Assert.Equal(new Vector3(guts.x, 0, guts.z), decal.position);
        Assert.True(decal.gameObject.activeSelf);
    }

    /// <summary>The decals stuck on a surface, oldest first.</summary>
    static Transform[] Decals(GameObject surface, string name)
        => Enumerable.Range(0, surface.transform.childCount).Select(surface.transform.GetChild).Where(t => t.name == name).ToArray();

    [Fact]
    public void PooledDecalsAreRecycledOldestFirst()
    {
        Start();
        SpawnObject spawn = Main.spawnObject;
        RaycastHit Ground(int i)
        {
            // Each call ray-casts down at x 100 + i, so the decals are spaced 1 apart along x.
            Physics.Raycast(new Vector3(100 + i, 5, 100), Vector3.down, out RaycastHit hit);
            return hit;
        }
        for (int i = 0; i < 39; i++) spawn.SpawnObjectFromPool("decal_pool", Ground(i), true);
        GameObject[] decals = Decals(Find("Ground"), "Decal(Clone)").Select(t => t.gameObject).ToArray();
        Assert.Equal(39, decals.Length);
        Assert.All(decals, d => Assert.True(d.activeSelf));
        // Thirty-nine spawns leave 39 active decals on the Ground.
        Assert.Equal(39, Main.objectPooler.decal_pool.CountActive);

        // The 40th taken sends the oldest back to the pool, so 39 stay on the ground.
        spawn.SpawnObjectFromPool("decal_pool", Ground(39), true);
        // The oldest goes back to the pool: inactive and unparented.
        Assert.False(decals[0].activeSelf);
        Assert.Null(decals[0].transform.parent);
        Assert.Equal(39, Main.objectPooler.decal_pool.CountActive);

        // The 41st spawn reuses that oldest decal at x 140 (100 + 40) and sends the next oldest
        // back; 40 objects exist in all.
        spawn.SpawnObjectFromPool("decal_pool", Ground(40), true);
        Assert.True(decals[0].activeSelf);
        Assert.Equal(new Vector3(140, 0, 100), decals[0].transform.position);
        Assert.False(decals[1].activeSelf);
        Assert.Equal(40, Main.objectPooler.decal_pool.CountAll);

        // A decal on the sword goes when the sword is taken; when its turn comes a new one takes its place.
        Physics.Raycast(new Vector3(0, 5, -8), Vector3.down, out RaycastHit sword);
        // A decal is stuck on the sword, found by the ray down from (0, 5, -8).
        spawn.SpawnObjectFromPool("decal_pool", sword, true);
        Host.TriggerEnter(Player, Find("SwordPickup"));
        Host.Frame();
        // Forty more spawns cycle through the pool; the d != null check skips a decal that no
        // longer exists.
        for (int i = 0; i < 40; i++) spawn.SpawnObjectFromPool("decal_pool", Ground(i), true);
        Assert.Equal(39, Decals(Find("Ground"), "Decal(Clone)").Count(d => d != null && d.gameObject.activeSelf));
    }

    [Fact]
    public void GraphicsFollowTheSceneTheFeaturesAndThePlayer()
    {
        Start();
        // A new game uses profile 3 of Game.Profiles; the Marsh later uses profile 5.
        Assert.Same(Game.Profiles[3], Main.GetComponentInChildren<Volume>().profile);

        // Reads the toggler's renderFeatures list by name; setting isEnabled takes effect on the
        // next frame.
        var features = Host.Get<List<RenderFeatureToggle>>(Find("RenderFeatures").GetComponent<RenderFeatureToggler>(), "renderFeatures");
        Assert.True(features[0].feature.isActive);
        Assert.False(features[1].feature.isActive);
        features[1].isEnabled = true;
        Host.Frame();
        Assert.True(features[1].feature.isActive);

        Renderer[] rocks = { Find("GlowRock1").GetComponent<Renderer>(), Find("GlowRock2").GetComponent<Renderer>() };
        // Both rocks render at queue 3002 yet each has its own material object.
        Assert.All(rocks, r => Assert.Equal(3002, r.sharedMaterial.renderQueue));
        Assert.NotSame(rocks[0].sharedMaterial, rocks[1].sharedMaterial);

        GameObject hollow = Find("FogHollow");
        Host.TriggerEnter(Player, hollow);
        // Entering the hollow sets the fog density to 0.06; after the exit it must be 0.01, even
        // with a stay message sent afterwards.
        Assert.Equal(0.06f, RenderSettings.fogDensity);
        Host.TriggerExit(Player, hollow);
        Host.TriggerStay(Player, hollow);
        Assert.Equal(0.01f, RenderSettings.fogDensity);

        Transform sphere = Find("Sphere1").transform;
        float closest = float.MaxValue;
        // Samples the sphere's distance to (2, 0, 7) and then runs a frame, 125 times; the closest
        // approach must come within 0.01.
        for (int i = 0; i < 125; i++, Host.Frame()) closest = Mathf.Min(closest, Vector3.Distance(new Vector3(2, 0, 7), sphere.position));
        Assert.InRange(closest, 0f, 0.01f);
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 0, -90), sphere.rotation), 0f, 0.1f);

        GoToMarsh();
        Assert.Same(Game.Profiles[5], Main.GetComponentInChildren<Volume>().profile);
        NavMeshSurface surface = Find("NavMesh").GetComponent<NavMeshSurface>();
        // The nav mesh bounds keep their centre at y 1.6 over the origin while the player at z 60
        // is still inside; at z 80 they recentre on the player with size 200.
        Assert.Equal(new Vector3(0, 1.6f, 0), surface.navMeshData.sourceBounds.center);
        Player.transform.position = new Vector3(0, 0, 60);
        Host.RunFrames(2);
        Assert.Equal(new Vector3(0, 1.6f, 0), surface.navMeshData.sourceBounds.center);
        Assert.True(surface.navMeshData.sourceBounds.Contains(Player.transform.position));
        Player.transform.position = new Vector3(0, 0, 80);
        Host.RunFrames(2);
        Assert.Equal(new Vector3(0, 1.6f, 80), surface.navMeshData.sourceBounds.center);
        Assert.Equal(Vector3.one * 200, surface.navMeshData.sourceBounds.size);
    }

    [Fact]
    public void TheCreditsPanelScrollsBackToTheTopUnderItsCutout()
    {
        // Launch rather than Start; the main menu's Credits button is then clicked.
        Launch();
        Scrollbar[] bars = Find("Options/Credits").GetComponentsInChildren<Scrollbar>(true);
        // Scrollbars set to 0.7 beforehand, inactive ones included through true, must all read 0
        // one frame after the credits open.
        foreach (Scrollbar b in bars) b.value = 0.7f;
        Host.Click(Find("MainMenu/Credits"));
        Host.Frame();
        Assert.All(bars, b => Assert.Equal(0f, b.value));

        Image cutout = Find("Credits/Cutout").GetComponent<Image>();
        // materialForRendering uses the NotEqual stencil test and is the same object on each read,
        // while the base material keeps 0.
        Assert.Equal((int)CompareFunction.NotEqual, cutout.materialForRendering.GetInt("_StencilComp"));
        Assert.Same(cutout.materialForRendering, cutout.materialForRendering);
        Assert.Equal(0, cutout.material.GetInt("_StencilComp"));
    }
}
