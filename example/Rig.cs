/*
 * Builds the player rig at a spawn point from two top-level objects: the physics body and a
 * separate camera holder placed at head height. The body carries an orientation child, a ground
 * check, a head marker and the movement, look and climbing scripts. The holder nests the camera,
 * the UI camera and the weapon holder with the hands and their gun, viewmodel and animation
 * scripts. The final steps wire the two halves together, passing the body's head, orientation and
 * rigidbody to the holder's scripts and the camera to the body's scripts.
 */
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The player rig of every player scene: the body (movement, look, orientation, ground check) and
/// the camera holder with the camera, the UI camera and the hands.
/// </summary>
public static partial class Game
{
    /// <summary>
    /// Register gives these layer indices their names, and Skeleton moves enemies onto layer 9.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9;

    /// <summary>The player stands with its feet at the given point.</summary>
    public static GameObject MakeRig(Vector3 spawn)
    {
        GameObject player = Obj("Player", null, spawn);
        player.tag = "Player";
        player.layer = PlayerLayer;
        // With the capsule's default height of 2, a center at y 1 makes the collider span from the
        // feet to 2 above them, which matches playerHeight in the movement settings.
        player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>();
        GameObject orientation = Obj("Orientation", player);
        orientation.tag = "Orientation";
        GameObject groundCheck = Obj("GroundCheck", player, new Vector3(0, 0.1f, 0));
        // This head marker sits at the same height as the holder below, and MoveCamera takes it as
        // cameraPosition, so the holder starts where it will be kept.
        GameObject head = Obj("CameraPos", player, new Vector3(0, 1.6f, 0));

        // The holder is not parented to the player. For a spawn at the origin it sits at (0, 1.6,
        // 0), the camera height that Heading in Items aims its ring of objects at.
        GameObject holder = Obj("CameraHolder", null, spawn + new Vector3(0, 1.6f, 0));
        GameObject second = Obj("SecondHolder", holder);
        GameObject camera = Obj("Camera", second);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CamShake>();
        camera.AddComponent<Animator>();
        GameObject noclip = Obj("NoclipPoint", camera, new Vector3(0, 0, 1.5f));
        // This point 1.5 in front of the camera is handed to HoldObjects as holdParent.
        GameObject holdParent = Obj("HoldParent", camera, new Vector3(0, 0, 1.5f));
        Obj("UI_Camera", second).AddComponent<Camera>();

        GameObject weaponHolder = Obj("WeaponHolder", second);
        weaponHolder.AddComponent<GunBob>();
        Add<WeaponSway>(weaponHolder, "smooth", 8f, "swayMultiplier", 2f);
        GameObject hands = Obj("Hands", weaponHolder);
        GameObject handsModel = Obj("handremakeremakeremake", hands);
        Animator handsAnim = handsModel.AddComponent<Animator>();
        GameObject book = Obj("Book", handsModel);
        Add<HandAnimationFunctions>(handsModel, "book_text_left", Text(book, "LeftPage"), "book_text_right", Text(book, "RightPage"));
        GameObject flashlight = Obj("Flashlight", hands);
        Add<Gun>(hands, "gunData", MagicData, "fpsCam", camera.transform, "anim", handsAnim,
            "fire_part", Particles(hands, "FireParticles"), "impact_part", Particles(hands, "ImpactParticles"),
            "flashlightObj", flashlight, "flashlight_Light", flashlight.AddComponent<Light>(),
            "flash_parts", new[] { Particles(flashlight, "FlashParticles") }, "flash_color", new Color(1f, 0.8f, 0.4f),
            "ass", hands.AddComponent<AudioSource>(),
            "flashlight_sounds", new[] { Clip("flashlight_hum1", 2f), Clip("flashlight_hum2", 3f) });
        Add<Player_RockPaperScissors>(hands, "anim", handsAnim).enabled = false;
        // Pickups choose a weapon by its position in this array. Sword pickup index 1 selects the
        // Sword, and the Marsh gun pickup's index 2 selects the Gun. Only Hands starts obtained.
        Add<Viewmodel>(hands, "anim", handsAnim,
            "weapons", new[]
            {
                new Weapon { name = "Hands", obtained = true, attackCooldown = 0.3f },
                new Weapon { name = "Sword", attackCooldown = 0.6f },
                new Weapon { name = "Gun", attackCooldown = 0.5f },
            },
            "weaponParticles", new[] { Particles(hands, "SwordTrail"), Particles(hands, "MuzzleFlash") },
            "weaponSounds", new[] { "sword_swing", "gun_shot" });

        // The look component is kept so that HoldObjects can receive it as movCam.
        PlayerLook look = Add<PlayerLook>(player, "sensX", 170f, "sensY", 170f, "cam", holder.transform, "orientation", orientation.transform);
        // A mask of 1 selects only layer 0, so the body on layer 8 never counts as ground for
        // itself.
        Add<PlayerMovementAdvanced>(player, "walkSpeed", 7f, "sprintSpeed", 10f, "groundDrag", 5f, "jumpForce", 12f,
            "jumpCooldown", 0.25f, "airMultiplier", 0.4f, "playerHeight", 2f, "whatIsGround", (LayerMask)1,
            "maxSlopeAngle", 40f, "orientation", orientation.transform, "groundCheck", groundCheck.transform);
        Add<ClimbLedges>(player, "startPos_transform", head.transform, "orientation", orientation.transform,
            "cam_pos", camera.transform, "not", ClimbHint(player));

        Add<CameraHolderElements>(holder, "powerUpLight", Obj("PowerUpLight", holder).AddComponent<Light>(),
            "damagePart", Particles(holder, "DamageParticles"), "headBobAnimator", second.AddComponent<Animator>());
        Add<HoldObjects>(holder, "holdParent", holdParent.transform, "movCam", look, "sensX", 30f, "sensY", 30f,
            "rotate_autoAlign", true);
        Add<MoveCamera>(holder, "cameraPosition", head.transform, "anim", holder.AddComponent<Animator>(),
            "playerRb", player.GetComponent<Rigidbody>());
        // The body is returned. The holder is reached only through the references wired above.
        return player;
    }

    /// <summary>The guide shown the first time the player reaches a ledge.</summary>
    static Notifications ClimbHint(GameObject player)
    {
        // The hint hangs under the player and is bound to the Jump action of the controls.
        Notifications hint = Add<Notifications>(Obj("ClimbHint", player), "text", "Press", "text2", "at a ledge to climb",
            "action", UnityEngine.InputSystem.InputActionReference.Create(Controls.Player.Jump), "id", "climb-hint");
        hint.isGuide = true;
        hint.not = new Notification { text = "" };
        return hint;
    }
}
