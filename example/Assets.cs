/*
 * Builds, once, the shared assets that the hub and scenes read from static fields: the input
 * wrapper and its action asset, four items, three quests, the audio mixer, the render pipeline
 * with two renderer features, ten volume profiles, two registered materials and the magic gun
 * data. MakeAssets has to run before MakeHub, which reads Profiles[0], Actions, Controls, Items,
 * Quests, Mixer, RenderFeatures and Pipeline straight from these fields. AllSoundNames turns the
 * plain and numbered sound tables into the one flat list of names the audio manager is filled
 * from.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The project's assets, made once per launch: the action asset, items, quests, sounds and music,
/// the render pipeline and its volume profiles. Art and sounds are blank placeholders with names.
/// </summary>
public static partial class Game
{
    /// <summary>
    /// Holds Controls.asset, so the hub's PlayerInput and the InputActionReferences made from
    /// Controls point at the same action asset.
    /// </summary>
    public static InputActionAsset Actions;
    /// <summary>The project's action asset through the game's own wrapper.</summary>
    public static PlayerControlls Controls;
    /// <summary>
    /// Ordered by id: each item's id is its index here, so Items[i].id == i.
    /// </summary>
    public static TheItem[] Items;
    public static Quest[] Quests;
    public static AudioMixer Mixer;
    public static UniversalRenderPipelineAsset Pipeline;
    public static ScriptableRendererFeature[] RenderFeatures;
    public static VolumeProfile[] Profiles;
    public static GunData MagicData;

    /// <summary>Every sound the scripts play by name.</summary>
    static readonly string[] SoundNames =
    {
        "fall", "jump", "footsteps", "magic", "coin_pickup", "radial_menu", "pickup", "hermes_key_pickup",
        "travel_deny", "travel_unlock", "impact_boom", "impact_clap", "cerb_wof", "cerb_bark", "glass_break",
        "fire_sssh", "water_take", "splishy_splashy", "checkpoint2", "shroom_shine", "chain_break", "tehla",
        "pistalka", "book_open", "sword_swing", "gun_shot",
    };
    /// <summary>
    /// Each pair stands for numbered names from 1 to its count, e.g. ("item_drop", 2) gives
    /// item_drop1 and item_drop2.
    /// </summary>
    static readonly (string name, int variants)[] SoundVariants =
    {
        ("throw_obj", 3), ("item_drop", 2), ("inv_open", 2), ("inv_close", 2), ("item_grab", 3),
        ("door_open", 3), ("door_close", 3), ("paper_scroll", 3), ("paper_open", 3), ("paper_close", 2),
        ("wood_break", 5), ("wood_drop", 5), ("stones_rumble", 3), ("stones_crash", 5), ("acho", 2),
        ("leknin_sink", 3), ("leknin_float", 3), ("flower_bloom", 4), ("flower_wither", 4), ("flower_jump", 3),
        ("vase_break", 3),
    };

    /// <summary>
    /// Yields the 26 plain names first, then each variant family in table order, name1 to nameN,
    /// for 26 + 66 = 92 names in all.
    /// </summary>
    public static IEnumerable<string> AllSoundNames()
        => SoundNames.Concat(SoundVariants.SelectMany(v => Enumerable.Range(1, v.variants).Select(i => v.name + i)));

    static void MakeAssets()
    {
        // Controls is made first because Actions is read from it on the next line.
        Controls = new PlayerControlls();
        Actions = Controls.asset;

        string[] itemNames = { "Door Key", "Potion", "Hermes Key", "Poppy" };
        // Items are numbered by their position in itemNames, so the Hermes Key gets id 2.
        Items = itemNames.Select((n, i) =>
        {
            TheItem item = Host.NewAsset<TheItem>(n);
            item.id = i;
            item.itemName = n;
            item.itemDescription = "The " + n + ".";
            // Each item gets an icon prefab holding only an Image, and a world prefab with a
            // 0.3-unit box collider, a Rigidbody and SimpleHoldable.
            item.icon = Prefab(n + " Icon", p => p.AddComponent<UnityEngine.UI.Image>());
            item.prefab = Prefab(n, p => { Box(p, Vector3.one * 0.3f); p.AddComponent<Rigidbody>(); p.AddComponent<SimpleHoldable>(); });
            // Only index 2, the Hermes Key, is made non-removable.
            item.removable = i != 2;
            return item;
        }).ToArray();

        // The first quest gets 19 objectives: i 0–5 in Hades, 6–11 in Forest and 12–18 in
        // Tartarus, labelled "Step 1 of the escape" to "Step 19 of the escape".
        Quests = new[]
        {
            NewQuest("Escape the Underworld", Enumerable.Range(0, 19).Select(i => (i < 6 ? "Hades" : i < 12 ? "Forest" : "Tartarus", "Step " + (i + 1) + " of the escape")).ToArray()),
            NewQuest("Collect the coins", ("Forest", "Find three coins in the marsh"), ("Forest", "Bring them to the ferryman")),
            NewQuest("Brew the potion", ("Forest", "Mix three ingredients in the lab"), ("Tartarus", "Carry the potion to the dog")),
        };

        Mixer = new AudioMixer { name = "Master" };
        Pipeline = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
        // Installs the new pipeline asset as the default render pipeline, the same object the
        // settings manager later receives as urp_asset.
        GraphicsSettings.defaultRenderPipeline = Pipeline;
        RenderFeatures = new[] { "Pixelation", "Dithering" }.Select(n =>
        {
            var f = ScriptableObject.CreateInstance<ScriptableRendererFeature>();
            f.name = n;
            return f;
        }).ToArray();
        // Ten identical profiles, each holding the same five overrides; the hub's volume starts on
        // Profiles[0] and the post-processing component gets the whole array.
        Profiles = Enumerable.Range(0, 10).Select(i =>
        {
            var profile = ScriptableObject.CreateInstance<VolumeProfile>();
            profile.Add<PSX.Pixelation>(true);
            profile.Add<PSX.Dithering>(true);
            profile.Add<Bloom>(true);
            profile.Add<MotionBlur>(true);
            profile.Add<ColorAdjustments>(true);
            return profile;
        }).ToArray();
        // Registers two materials, "PSX 0" and "PSX 1", under the resource name "PSX_materials".
        for (int i = 0; i < 2; i++) Host.AddResource("PSX_materials", new Material { name = "PSX " + i });

        MagicData = Host.NewAsset<GunData>("Magic");
        MagicData.maxDistance = 50;
        MagicData.fireRate = 600;
        MagicData.currentAmmo = 1;
    }

    /// <summary>
    /// Every objective gets a show_time of 5; params lets a caller pass tuples inline or hand over
    /// a built array, as the escape quest does.
    /// </summary>
    static Quest NewQuest(string title, params (string scene, string description)[] objectives)
        => new Quest
        {
            title = title,
            objectives = objectives.Select(o => new QuestObjective { sceneName = o.scene, description = o.description, show_time = 5 }).ToArray(),
        };
}
