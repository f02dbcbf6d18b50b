using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The build's scenes, by the indices and names the scripts use: 0 MainMenu, 1 Intro and 9 Credits
/// hold no player; Hades, Forest and the travel destinations are player scenes.
/// </summary>
public static partial class Game
{
    public static readonly string[] PlayerScenes = { "Hades", "Forest", "Tartarus", "Marsh" };

    /// <summary>
    /// Launches the game as the engine does: a fresh world with its data folder, the build's scenes,
    /// scene 0 loaded, and the first frames run (scene 0 hands over to Forest with the main menu).
    /// </summary>
    public static void Launch(string dataPath, int seed = 0)
    {
        Host.Reset(dataPath, seed);
        Register();
        Host.LoadScene(0);
        Host.RunFrames(5);
    }

    /// <summary>Makes the project's assets and registers every scene with its builder.</summary>
    public static void Register()
    {
        MakeAssets();
        HubPrefab = MakeHub();
        Host.NameLayer(PlayerLayer, "Player");
        Host.NameLayer(EnemyLayer, "Enemy");
        Host.RegisterScene(0, "MainMenu", () =>
        {
            Loader();
            Obj("MainMenuLoader").AddComponent<MainMenuLoader>();
        });
        Host.RegisterScene(1, "Intro", Intro);
        for (int i = 0; i < PlayerScenes.Length; i++)
        {
            string scene = PlayerScenes[i];
            Host.RegisterScene(2 + i, scene, () => PlayerScene(() => World(scene)));
        }
        Host.RegisterScene(9, "Credits", Credits);
    }

    /// <summary>Every scene holds a loader that instantiates the hub when there is none.</summary>
    public static void Loader() => Add<SingletonLoader>(Obj("SingletonLoader"), "masterSingletonPrefab", HubPrefab);

    /// <summary>A player scene: the loader, the ground, the player rig at the origin and the scene's own world.</summary>
    public static void PlayerScene(Action world)
    {
        Loader();
        Box(Obj("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(400, 1, 400));
        MakeRig(Vector3.zero);
        world?.Invoke();
    }

    static void Intro()
    {
        Loader();
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Add<Wait>(Obj("Intro"), "videoP", Obj("Video").AddComponent<VideoPlayer>(), "loadimg", Image(canvas, "Loading"),
            "textt", Text(canvas, "Skip"), "playerInput", ScenePlayerInput());
    }

    static void Credits()
    {
        Loader();
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject container = Obj("Container", canvas);
        Add<CreditsScene>(Obj("Credits"), "container", container.AddComponent<RectTransform>(), "textt", Text(canvas, "Skip"),
            "endY", 2000f, "speed", 50f, "playerInput", ScenePlayerInput());
    }

    static PlayerInput ScenePlayerInput()
    {
        PlayerInput input = Obj("PlayerInput").AddComponent<PlayerInput>();
        input.actions = Actions;
        return input;
    }

    /// <summary>The objects a player scene holds; each area of the game places its own, in its own file.</summary>
    static void World(string scene)
    {
        StoryWorld(scene);
        ItemsWorld(scene);
        PlayerWorld(scene);
        PuzzlesWorld(scene);
        CreaturesWorld(scene);
        AmbienceWorld(scene);
        SavesWorld(scene);
    }

    static partial void StoryWorld(string scene);
    static partial void ItemsWorld(string scene);
    static partial void PlayerWorld(string scene);
    static partial void PuzzlesWorld(string scene);
    static partial void CreaturesWorld(string scene);
    static partial void AmbienceWorld(string scene);
    static partial void SavesWorld(string scene);
}
