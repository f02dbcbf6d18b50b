using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Sound, light and the living world. In the Forest, a glade east of the spawn: the harp, the big
/// door, the cave's music zone and the fog hollow, masked rocks, the tween test, the renderer
/// features and the path to the Marsh. The Marsh is open land: the range (a gun pickup and a
/// skeleton dummy), the day and night cycle with its sun and clock, skeletons at night, scattered
/// bushes, a frog spawner, clouds, the marsh ambience and the nav mesh that follows the player. The
/// hub's canvas gets the menu click sound and the scrolling credits panel (UISounds, called by the hub).
/// </summary>
public static partial class Game
{
    /// <summary>Where the player stands, facing +z, to use the harp (Forest) and to shoot the dummy (Marsh).</summary>
    public static readonly Vector3 HarpStop = new Vector3(30, 0, 30), RangeStop = new Vector3(40, 0, 30);

    static partial void AmbienceWorld(string scene)
    {
        if (scene == "Forest") ForestGlade();
        if (scene == "Marsh") OpenMarsh();
    }

    static void ForestGlade()
    {
        GameObject glade = Obj("Glade");
        GameObject harp = Obj("GladeHarp", glade, HarpStop + new Vector3(0, 1.6f, 2.5f));
        Box(harp, Vector3.one);
        Add<Harfa>(harp, "ass", harp.AddComponent<AudioSource>(), "clipa", Clips("harp", 3, 2f));

        GameObject door = Obj("BigDoor", glade, new Vector3(50, 2, 40));
        door.AddComponent<Animator>();
        Add<BigDoor_Sound>(door, "ass", door.AddComponent<AudioSource>(), "clips", new[] { Clip("big_door_open", 4), Clip("big_door_close", 3) });

        Add<MusicChangeTrigger>(Zone(glade, "CaveMusic", new Vector3(60, 1, 30)), "musicName", "Hades", "outMusicName", "Forest");
        Add<FogChangeTrigger>(Zone(glade, "FogHollow", new Vector3(60, 1, 45)), "fog_density_outside", 0.01f, "fog_density_inside", 0.06f);

        var rock = new Material { name = "Glow rock" };
        Add<MaskObjects>(Obj("RockMask", glade), "maskObjects", Enumerable.Range(1, 2).Select(i =>
        {
            GameObject r = Obj("GlowRock" + i, glade, new Vector3(34 + 2 * i, 0.5f, 50));
            r.AddComponent<MeshRenderer>().sharedMaterial = rock;
            return r;
        }).ToArray());

        Obj("Sphere1", glade, new Vector3(30, 1, 60)).AddComponent<MeshRenderer>();
        Obj("RigidbodyTest", glade).AddComponent<TestingRigidbodyCS>();

        Add<RenderFeatureToggler>(Obj("RenderFeatures", glade), "pipelineAsset", Pipeline, "renderFeatures",
            new List<RenderFeatureToggle> { FeatureToggle("Outline", true), FeatureToggle("HeightFog", false) });

        ExitTrigger(5, new Vector3(40, 1, 80)).name = "MarshPath";
    }

    static void OpenMarsh()
    {
        GameObject marsh = Obj("OpenMarsh");
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        GameObject gun = Obj("GunPickup", marsh, RangeStop + Vector3.up);
        Box(gun, Vector3.one * 0.5f, true);
        Add<Pickup>(gun, "weaponPickup", true, "weaponIndex", 2);
        Skeleton(Obj("Dummy", marsh, RangeStop + new Vector3(0, 1, 4)), 25f);

        GameObject sun = Obj("Sun", marsh);
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
        Color night = new Color(0.05f, 0.05f, 0.12f);
        Add<DayNightCycle>(Obj("DayNightCycle", marsh), "sun", sun.AddComponent<Light>(), "timeOfDay", 8f, "sunRotationSpeed", 0.1f,
            "timeAdjuster", 480f, "skyColor", DayGradient(night, new Color(0.5f, 0.7f, 1f)),
            "equatorColor", DayGradient(night, new Color(0.6f, 0.6f, 0.5f)), "sunColor", DayGradient(Color.black, new Color(1f, 0.95f, 0.8f)),
            "fogColor", DayGradient(night, new Color(0.7f, 0.75f, 0.7f)));

        Add<NightEnemySpawner>(Obj("NightSpawner", marsh), "player", player, "maxObjects", 10,
            "enemies", new List<GameObject> { Prefab("Skeleton", p => Skeleton(p, 100f)) });
        Add<RandomPrefabSpawner>(Obj("BushSpawner", marsh), "player", player, "maxObjects", 20,
            "prefabs", new[] { "Bush", "DeadTree" }.Select(n => Prefab(n, p => p.AddComponent<MeshRenderer>())).ToList());
        Add<Spawner>(Obj("FrogSpawner", marsh, new Vector3(10, 0, 20)), "obj", Prefab("Frog"), "spawning", true, "respawnTime", 20f);

        for (int i = 0; i < 3; i++)
            Add<CloudSIze>(Obj("Cloud" + i, marsh, new Vector3(-60 + 60 * i, 80, 30)), "minSize", 10f, "maxSize", 30f, "yMulti", 0.3f, "speed", 2f);
        GameObject ambience = Obj("MarshAmbience", marsh);
        Add<AmbiancePlayer>(ambience, "ass", ambience.AddComponent<AudioSource>(),
            "aClips", new[] { Clip("frogs", 6), Clip("crickets", 4), Clip("wind", 5) });

        Add<NavMeshGenerator>(Obj("NavMeshGenerator", marsh), "surface", Obj("NavMesh", marsh).AddComponent<NavMeshSurface>(),
            "player", GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(), "radius", 100f, "resetDistance", 70f);
    }

    /// <summary>The hub canvas's click sound on every main and pause menu button, and the options'
    /// credits panel with its two scrolling columns under a cutout.</summary>
    public static void UISounds(GameObject canvas, MenuStateMachine menus)
    {
        canvas.AddComponent<AudioSource>();
        UIAudio ui = Add<UIAudio>(canvas, "clips", new[] { Clip("ui_click", 0.2f) });
        foreach (GameObject menu in new[] { menus.mainMenuUI, menus.pauseMenuUI })
            foreach (Button b in menu.GetComponentsInChildren<Button>(true))
                b.onClick.AddPersistentListener(ui.PlayUISound, 0);

        GameObject credits = menus.menuOptionsUI[7];
        Add<SimpleScrolling>(credits, "scrollbar1", Obj("Scrollbar1", credits).AddComponent<Scrollbar>(),
            "scrollbar2", Obj("Scrollbar2", credits).AddComponent<Scrollbar>(),
            "object_toScroll", Obj("Names", credits).AddComponent<RectTransform>(),
            "object2_toScroll", Obj("Roles", credits).AddComponent<RectTransform>(), "scrollSens", 1f, "steps", 10);
        Obj("Cutout", credits).AddComponent<CutoutMaskUI>();
    }

    /// <summary>A skeleton that bleeds, standing on its object (on the Enemy layer, so decals pass it by).</summary>
    public static EnemyTarget Skeleton(GameObject go, float health)
    {
        go.layer = EnemyLayer;
        Box(go, new Vector3(0.6f, 2, 0.6f));
        return Add<EnemyTarget>(go, "health", health, "hasBlood", true, "gore_name", "skeleton_gore", "model", go.transform,
            "anim", go.AddComponent<Animator>(), "agent", go.AddComponent<NavMeshAgent>());
    }

    /// <summary>A trigger zone the player walks into.</summary>
    static GameObject Zone(GameObject parent, string name, Vector3 position)
    {
        GameObject zone = Obj(name, parent, position);
        Box(zone, new Vector3(8, 4, 8), true);
        return zone;
    }

    static Gradient DayGradient(Color night, Color day)
    {
        var g = new Gradient();
        g.SetKeys(new[] { new GradientColorKey(night, 0.2f), new GradientColorKey(day, 0.5f), new GradientColorKey(night, 0.8f) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        return g;
    }

    static RenderFeatureToggle FeatureToggle(string name, bool on)
    {
        var feature = ScriptableObject.CreateInstance<ScriptableRendererFeature>();
        feature.name = name;
        return new RenderFeatureToggle { feature = feature, isEnabled = on };
    }
}
