/*
 * Exercises the player controller in the playground scene: GoTo enters a teleporter trigger that
 * puts the player in a bay facing +x, and each test then holds or presses input actions and steps
 * frames. Results are read from the body's velocity, the camera and weapon transforms, hand
 * animator values, UI text and whether named sounds are playing. Many checks depend on exact frame
 * counts and waits, such as fifteen frames before a second jump or 0.6 seconds for a weapon switch
 * to unlock, so timing changes in the controller move these results.
 */
using System;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using Bay = Game.Playground;

/// <summary>
/// The player in the playground that example/World/Player.cs places: each test takes a teleporter
/// to a bay (facing +x) and drives the player there.
/// </summary>
public class PlayerTests : World
{
    static PlayerManager P => MasterpieceSingletons.main.playerManager;
    static Rigidbody Body => P.player.GetComponent<Rigidbody>();
    static Transform CameraHolder => P.cameraHolder.transform;
    static Animator Hands => P.handsAnim;
    static string Brief => MasterpieceSingletons.main.uIElements.brief.text;
    static TextMeshProUGUI HealthText => MasterpieceSingletons.main.uIElements.playerHealth;

    static void GoTo(string bay)
    {
        // Teleporters are named To<bay>Bay; two frames let the move and the turn to the bay
        // heading take effect.
        Host.TriggerEnter(P.player, Find("To" + bay + "Bay"));
        Host.RunFrames(2);
    }

    static void Press(string action, object value = null)
    {
        // One press and one frame, so the reaction is there for the next assertion; calling
        // Host.Press alone, as in the scroll loop, steps no frame.
        Host.Press(action, value);
        Host.Frame();
    }

    static void Touch(string thing)
    {
        Host.TriggerEnter(P.player, Find(thing));
        Host.Frame();
    }

    static bool Playing(string sound)
        => MasterpieceSingletons.main.audioManager.sounds.First(s => s.name == sound).source.isPlaying;

    static string Crosshair(out bool shown)
    {
        shown = MasterpieceSingletons.main.uIElements.crosshair.enabled;
        return MasterpieceSingletons.main.uIElements.crosshair.sprite.name;
    }

    // ---- move and jump ----

    [Fact]
    public void WalkingMovesAlongTheViewWithStepsAndJumpingLiftsExceptInANoJumpArea()
    {
        NewGame();
        GoTo("Open");
        Vector3 rest = P.gunBob.transform.localPosition;

        // Forward input at heading +x gives a velocity of about 7 along x and none along z, with
        // footsteps, head bob, the camera 1.6 above the player and the gun bob moved off its rest.
        Host.Hold("Player/Move", new Vector2(0, 1));
        Host.RunFrames(30);
        Assert.Equal(7f, Body.velocity.x, 1);
        Assert.Equal(0f, Body.velocity.z, 1);
        Assert.True(Playing("footsteps"));
        Assert.True(P.cameraHolderElements.headBobAnimator.GetBool("HeadBob"));
        Assert.Equal(P.player.transform.position + Vector3.up * 1.6f, CameraHolder.position);
        Assert.NotEqual(rest, P.gunBob.transform.localPosition);

        // After release the body slows below 1 within 30 frames and the footsteps stop.
        Host.Release("Player/Move");
        Host.RunFrames(30);
        Assert.True(Body.velocity.magnitude < 1);
        Assert.False(Playing("footsteps"));

        // A strafe tilts the camera; letting go levels it again.
        Host.Hold("Player/Move", new Vector2(1, 0));
        Host.RunFrames(30);
        Host.Release("Player/Move");
        Host.RunFrames(30);
        Animator tilt = CameraHolder.GetComponent<Animator>();
        Assert.Equal(0f, tilt.GetFloat("Horizontal"));
        Assert.Contains("none", tilt.triggersFired);

        // Inside NoJumpZone a jump leaves vertical velocity at zero; fifteen frames after leaving
        // it, a jump lifts faster than 10 and plays its sound.
        Host.TriggerStay(P.player, Find("NoJumpZone"));
        Press("Player/Jump");
        Assert.Equal(0f, Body.velocity.y, 3);

        Host.TriggerExit(P.player, Find("NoJumpZone"));
        Host.RunFrames(15);
        Press("Player/Jump");
        Assert.True(Body.velocity.y > 10);
        Assert.True(Playing("jump"));
    }

    [Fact]
    public void OnlyALandingAfterMoreThanASecondInTheAirPlaysTheFall()
    {
        NewGame();
        GoTo("Open");
        // The stand-in has no gravity: the body is set falling as gravity would have it.
        foreach (float height in new[] { 1f, 4f })
        {
            P.player.transform.position = Bay.Bay(Bay.OpenBay) + Vector3.up * height;
            // Falling at 3 per second, a height of 1 takes about 0.33 s and a height of 4 about
            // 1.33 s; the run adds 0.1 s to land, and only the 4 crosses the one-second limit for
            // the fall sound.
            Body.velocity = Vector3.down * 3;
            Host.RunSeconds(height / 3 + 0.1f);
            Assert.True(P.playerMovement.grounded);
            Assert.Equal(height > 3, Playing("fall"));
        }
    }

    [Fact]
    public void TheJumpingFloorLaunchesAndTheRepellingStonePushesAwayWithAShake()
    {
        NewGame();
        GoTo("Move");
        // LaunchFloor sets an upward speed of 36; GoTo then puts the player back before the stone.
        Touch("LaunchFloor");
        Assert.Equal(36f, Body.velocity.y, 1);

        GoTo("Move");
        Body.velocity = Vector3.zero;
        // RepelStone pushes the player back along -z faster than 5 and sets trauma above 0.9,
        // which shakes the camera.
        Touch("RepelStone");
        Assert.True(Body.velocity.z < -5);
        Assert.True(P.camShake.Trauma > 0.9f);
        Assert.NotEqual(Quaternion.identity, P.camShake.transform.localRotation);
    }

    [Fact]
    public void JumpingAgainAtALedgeClimbsOnceUntilGrounded()
    {
        NewGame();
        GoTo("Move");
        Press("Player/Jump");
        float jump = Body.velocity.y;
        // The first jump near the ledge shows the climb hint. A jump fifteen frames later climbs
        // at 0.8 of the first jump's speed, and a third changes nothing until the player is
        // grounded.
        Assert.Contains("at a ledge to climb", Find("SideNotification/Text").GetComponent<TextMeshProUGUI>().text);

        Host.RunFrames(15);
        Press("Player/Jump");
        Assert.Equal(jump * 0.8f, Body.velocity.y, 2);

        Host.RunFrames(15);
        float climbing = Body.velocity.y;
        Press("Player/Jump");
        Assert.Equal(climbing, Body.velocity.y, 3);
    }

    // ---- look ----

    [Fact]
    public void LookingTurnsByTheSettingsSensitivityAndInvertAndTheWeaponSwaysBack()
    {
        NewGame();
        GoTo("Open");
        // With the starting settings, input (10, 5) for one frame turns from 90 to 91.7 and 0.85
        // up, 0.17 degrees per unit; the orientation follows the yaw and the weapon sways.
        Host.Hold("Player/Look", new Vector2(10, 5));
        Host.Frame();
        Assert.Equal(91.7f, CameraHolder.eulerAngles.y, 2);
        Assert.Equal(-0.85f, Mathf.DeltaAngle(0, CameraHolder.eulerAngles.x), 2);
        Assert.Equal(91.7f, P.orientation.transform.eulerAngles.y, 2);
        Assert.NotEqual(Quaternion.identity, P.weaponSway.transform.localRotation);

        // The yaw holds after release, while the sway settles back below 0.1 degree within 60
        // frames.
        Host.Release("Player/Look");
        Host.RunFrames(60);
        Assert.Equal(91.7f, CameraHolder.eulerAngles.y, 2);
        Assert.True(Quaternion.Angle(Quaternion.identity, P.weaponSway.transform.localRotation) < 0.1f);

        // With InvertX set through the pause menu, the same x input turns 1.7 degrees the other
        // way, from 91.7 back to 90.
        Press("UI/Pause");
        Host.Click(Find("PauseMenu/Look"));
        Host.Click(Find("Look/InvertXRow/InvertX"));
        Press("UI/Pause");
        Host.Hold("Player/Look", new Vector2(10, 0));
        Host.Frame();
        Host.Release("Player/Look");
        Assert.Equal(90f, CameraHolder.eulerAngles.y, 2);
    }

    [Fact]
    public void ATeleporterPutsThePlayerAtItsPointFacingItsHeading()
    {
        NewGame();
        GoTo("Magic");
        // The player lands exactly on Bay(MagicBay), with yaw at Heading and level pitch.
        Host.RunFrames(5);
        Assert.Equal(Bay.Bay(Bay.MagicBay), P.player.transform.position);
        Assert.Equal(Bay.Heading, CameraHolder.eulerAngles.y, 2);
        Assert.Equal(0f, Mathf.DeltaAngle(0, CameraHolder.eulerAngles.x), 2);
    }

    // ---- magic hands ----

    [Fact]
    public void HoldingFireCastsTheSpellOnWhatTheRayReachesButNothingInFrontIsSpared()
    {
        NewGame();
        Jumppad flower = Find("MagicFlower").GetComponent<Jumppad>();
        ParticleSystem impact = Host.Get<ParticleSystem>(P.hands, "impact_part");
        GoTo("Open");
        // In the open bay the spell fires with its sound, but the ray meets nothing: no impact
        // plays and the flower stays closed.
        Host.Hold("Player/Fire");
        Host.RunFrames(3);
        Assert.True(Hands.GetBool("Firing"));
        Assert.True(Playing("magic"));
        Assert.False(impact.isPlaying);
        Host.Release("Player/Fire");
        Host.RunFrames(20);
        Assert.False(Hands.GetBool("Firing"));
        Assert.True(Host.Get<bool>(flower, "closed"));

        // In the magic bay the crosshair switches to Magic and the flower shows its hint; a short
        // cast opens it and plays the impact at the x of the point 7.5 into the bay.
        GoTo("Magic");
        Assert.Equal("Magic", Crosshair(out bool shown));
        Assert.True(shown);
        Assert.True(Host.Get<ParticleSystem>(flower, "hintPart").isPlaying);
        Host.Hold("Player/Fire");
        Host.RunFrames(3);
        Host.Release("Player/Fire");
        Assert.False(Host.Get<bool>(flower, "closed"));
        Assert.True(impact.isPlaying);
        Assert.Equal(Bay.At(Bay.MagicBay, 7.5f).x, impact.transform.position.x, 2);
    }

    [Fact]
    public void FlashShowsTheLightWhileHeldAndScrollingShiftsItsColour()
    {
        NewGame();
        GoTo("Open");
        Light light = Host.Get<Light>(P.hands, "flashlight_Light");
        Color before = light.color;
        // Two upward scrolls change the light's colour before the flash is ever held.
        Press("Player/WeaponScroll", new Vector2(0, 120));
        Press("Player/WeaponScroll", new Vector2(0, 120));
        Assert.NotEqual(before, light.color);

        Host.Hold("Player/Flash");
        Host.RunFrames(3);
        Assert.True(light.gameObject.activeSelf);
        Assert.True(Hands.GetBool("Flashing"));
        Assert.True(Host.Get<AudioSource>(P.hands, "ass").isPlaying);
        Host.Release("Player/Flash");
        Host.RunFrames(20);
        Assert.False(light.gameObject.activeSelf);
        Assert.False(Hands.GetBool("Flashing"));

        // Tapped right after a shot, within the fire rate, the light still goes out.
        Host.Hold("Player/Fire");
        Host.Frame();
        Host.Release("Player/Fire");
        Host.Hold("Player/Flash");
        Host.Frame();
        Host.Release("Player/Flash");
        Host.RunFrames(20);
        Assert.False(light.gameObject.activeSelf);

        // Scrolled far down, the hue goes round the wheel and the light keeps its brightness.
        for (int i = 0; i < 500; i++) Host.Press("Player/WeaponScroll", new Vector2(0, -120));
        // After 500 steps of -120, the expected result is hue 0.812 at brightness 1.
        Color.RGBToHSV(light.color, out float hue, out _, out float brightness);
        Assert.Equal(1f, brightness, 3);
        Assert.Equal(0.812f, hue, 3);
    }

    // ---- holding ----

    [Fact]
    public void TheHandPicksUpDropsRotatesAndThrowsAHoldable()
    {
        NewGame();
        GoTo("Hold");
        GameObject crate = Find("HoldCrate");
        Rigidbody body = crate.GetComponent<Rigidbody>();
        Transform holdParent = P.holdObjects.holdParent;
        // At the hold bay the crosshair shows the Hand sprite.
        Assert.Equal("Hand", Crosshair(out bool shown));
        Assert.True(shown);

        // The statue, dropped while it still aligns itself, leaves later objects free to rotate.
        P.playerLook.RotateCamera(0, 0);
        Press("Player/HoldObject");
        Assert.Same(holdParent, Find("HoldStatue").transform.parent);
        Press("Player/HoldObject");
        P.playerLook.RotateCamera(0, Bay.Heading);

        // The button toggles: the crate is parented to holdParent, the next press unparents it
        // with gravity on, and the third takes it again with gravity off.
        Press("Player/HoldObject");
        Assert.Same(holdParent, crate.transform.parent);
        Press("Player/HoldObject");
        Assert.Null(crate.transform.parent);
        Assert.True(body.useGravity);

        Press("Player/HoldObject");
        Assert.False(body.useGravity);
        // While held, the crate is pulled toward holdParent, closing the distance over 30 frames,
        // and the crosshair is hidden.
        float distance = Vector3.Distance(crate.transform.position, holdParent.position);
        Host.RunFrames(30);
        Assert.True(Vector3.Distance(crate.transform.position, holdParent.position) < distance);
        Crosshair(out shown);
        Assert.False(shown);

        // Holding Rotate disables playerLook, so Look input turns the crate and not the camera;
        // after release, look is back and still at the bay heading.
        Host.Hold("Player/Rotate");
        Host.Hold("Player/Look", new Vector2(10, 0));
        Host.RunFrames(10);
        Assert.False(P.playerLook.enabled);
        Host.Release("Player/Look");
        Host.Release("Player/Rotate");
        Host.Frame();
        Assert.True(P.playerLook.enabled);
        Assert.Equal(Bay.Heading, CameraHolder.eulerAngles.y, 2);
        Assert.NotEqual(0f, crate.transform.eulerAngles.y, 0);

        // A throw unparents the crate, sends it along +x faster than 45 and plays one of
        // throw_obj1 to throw_obj3.
        Press("Player/ThrowObject");
        Assert.Null(crate.transform.parent);
        Assert.True(body.velocity.x > 45);
        Assert.Contains(Enumerable.Range(1, 3), i => Playing("throw_obj" + i));
    }

    // ---- weapons ----

    [Fact]
    public void FireAttacksWithTheWeaponPickedAmongThoseObtainedAndTheGunHurtsWhatItHits()
    {
        NewGame();
        Target target = Find("TargetDummy").GetComponent<Target>();
        GoTo("Weapon");
        // Each switch is followed by a 0.6 s wait; the back-to-back scrolls further down show that
        // a scroll sooner than that leaves the index where it is.
        Touch("GunGift"); // while the first switch still locks: obtained, not held
        Host.RunSeconds(0.6f);
        Press("UI/ScrollWheel", new Vector2(0, 120));
        Assert.Equal(2, Hands.GetInteger("WeaponIndex")); // past the sword, not obtained
        Host.RunSeconds(0.6f);
        Touch("SwordGift");
        Assert.Equal("Acquired Sword!", Brief);
        Assert.Equal(1, Hands.GetInteger("WeaponIndex"));
        Host.RunSeconds(0.6f);
        Press("UI/ScrollWheel", new Vector2(0, 120));
        Assert.Equal(2, Hands.GetInteger("WeaponIndex"));

        Host.RunSeconds(0.6f);
        // One gun shot leaves the dummy at 75 health and pushes it along +x by at least 12; a shot
        // on the very next frame takes nothing more.
        Press("Player/Fire");
        Assert.Equal(75f, Host.Get<float>(target, "health"));
        Assert.True(target.GetComponent<Rigidbody>().velocity.x >= 12);
        Press("Player/Fire");
        Assert.Equal(75f, Host.Get<float>(target, "health"));

        // The same upward scroll cycles between the obtained weapons 1 and 2.
        Press("UI/ScrollWheel", new Vector2(0, 120));
        Assert.Equal(1, Hands.GetInteger("WeaponIndex"));
        Press("UI/ScrollWheel", new Vector2(0, 120));
        Assert.Equal(1, Hands.GetInteger("WeaponIndex"));
        Host.RunSeconds(0.6f);
        Press("UI/ScrollWheel", new Vector2(0, 120));
        Assert.Equal(2, Hands.GetInteger("WeaponIndex"));

        // From the open bay the attack still fires but misses the dummy, whose health stays at 75.
        GoTo("Open");
        Host.RunSeconds(0.6f);
        int attacks = Hands.triggersFired.Count(t => t == "Attack");
        Press("Player/Fire");
        Assert.Equal(attacks + 1, Hands.triggersFired.Count(t => t == "Attack"));
        Assert.Equal(75f, Host.Get<float>(target, "health"));
    }

    [Fact]
    public void InTheHandGameFireFlashAndThrowPickRockPaperAndScissors()
    {
        NewGame();
        // As the hell hand starts its game.
        P.player_RockPaperScissors.enabled = true;
        P.hands.enabled = false;
        Host.Frame();
        Assert.True(Hands.GetBool("rps"));
        // pickedNum is 4 before any pick; Fire, Flash and ThrowObject pick 0, 1 and 2 and set the
        // animator's pick to match.
        Assert.Equal(4, P.player_RockPaperScissors.pickedNum);
        string[] picks = { "Player/Fire", "Player/Flash", "Player/ThrowObject" };
        for (int pick = 0; pick < 3; pick++)
        {
            Press(picks[pick]);
            Assert.Equal(pick, P.player_RockPaperScissors.pickedNum);
            Assert.Equal(pick, Hands.GetInteger("pick"));
        }
        // Disabling the component clears rps at once, without a frame being stepped.
        P.player_RockPaperScissors.enabled = false;
        Assert.False(Hands.GetBool("rps"));
    }

    // ---- health ----

    [Fact]
    public void HazardsTakeHealthRedBelowFiftyWithAShakeTheMushroomHealsAndAtZeroTheForestReloads()
    {
        NewGame();
        GoTo("Mushroom");
        // Thorn bush plus bonfire leave 50, with white text and no shake. One more thorn bush
        // takes 30, down to 20, which turns the text red, shakes the camera and plays the damage
        // particles; the shake rotation is gone a second later.
        Touch("ThornBush");
        Touch("Bonfire");
        Assert.Equal("50", HealthText.text);
        Assert.Equal(Color.white, HealthText.color);
        Assert.Equal(0f, P.camShake.Trauma);

        Touch("ThornBush");
        Assert.Equal("20", HealthText.text);
        Assert.Equal(Color.red, HealthText.color);
        Assert.True(P.camShake.Trauma > 0.9f);
        Assert.True(P.cameraHolderElements.damagePart.isPlaying);
        Assert.NotEqual(Quaternion.identity, P.camShake.transform.localRotation);
        Host.RunSeconds(1);
        Assert.Equal(Quaternion.identity, P.camShake.transform.localRotation);

        // The mushroom heals 20, from 20 to 40, and is destroyed, so Find throws.
        Press("Player/HoldObject");
        Host.Frame();
        Assert.Equal("40", HealthText.text);
        Assert.Throws<ArgumentException>(() => Find("HealingMushroom"));

        GameObject player = P.player;
        // Two more thorn bushes go from 40 past zero: the player object is destroyed, and the
        // Forest reloads with health 100 and a new player at the origin.
        Touch("ThornBush");
        Touch("ThornBush");
        Host.RunFrames(3);
        Assert.True(player == null);
        Assert.Equal("Forest", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("100", HealthText.text);
        Assert.Equal(Vector3.zero, P.player.transform.position);
    }

    [Fact]
    public void ARollingLogKnocksThePlayerBackDipsTheCameraAndHurts()
    {
        NewGame();
        GoTo("Open");
        // The log knocks the player back along -z and leaves health at 90.
        Touch("RollingLog");
        Assert.True(Body.velocity.z < -5);
        Assert.Contains("Down", P.camShake.GetComponent<Animator>().triggersFired);
        Assert.True(Host.Get<ParticleSystem>(MasterpieceSingletons.main.spawnObject, "bumpImpact").isPlaying);
        Assert.Equal("90", HealthText.text);
    }

    [Fact]
    public void FallingOutOrIntoTheFallOutPlanePutsThePlayerBack()
    {
        NewGame();
        GoTo("Open");
        // Fallen through the world, as gravity would have it.
        P.player.transform.position = new Vector3(120, -51, -60);
        Host.Frame();
        Assert.Equal(new Vector3(-249.5268f, 10, -35.36155f), P.player.transform.position);

        Touch("FallOutPlane");
        Assert.Equal(new Vector3(0, 50, 0), P.player.transform.position);
    }

    [Fact]
    public void TheCheckpointMovesWhereTheWaterPutsThePlayerBackAndRefusesOnceItHoldsTheReturnPoint()
    {
        NewGame();
        GoTo("Water");
        Transform returnPos = Find("WaterReturnPoint").transform;
        // The first press sets the checkpoint and moves WaterReturnPoint one unit into the water
        // bay; once the return point is reported inside the checkpoint, a later press leaves the
        // brief empty.
        Press("Player/HoldObject");
        Assert.Equal("Checkpoint Set!", Brief);
        Vector3 checkpoint = Bay.At(Bay.WaterBay, 1, 0);
        Assert.Equal(checkpoint, returnPos.position);
        // The physics engine reports the moved return point inside the checkpoint.
        Host.TriggerEnter(returnPos.gameObject, Find("WaterCheckpoint"));
        Host.RunSeconds(1.1f);
        Press("Player/HoldObject");
        Assert.Equal("", Brief);

        GoTo("Open");
        // Entering the water marks the player submerged with drag of at least 15. After 240 frames
        // of staying, the countdown reads 0 seconds but the player has not moved yet, and within
        // 20 more frames they are back at the checkpoint.
        Touch("PoolWater");
        Assert.True(P.playerMovement.submerged);
        Assert.True(Body.drag >= 15);
        for (int frame = 0; frame < 240; frame++)
        {
            Host.TriggerStay(P.player, Find("PoolWater"));
            Host.Frame();
        }
        Assert.Equal("Hermes key activates in 0 seconds", Brief);
        Assert.NotEqual(checkpoint, P.player.transform.position);
        for (int frame = 0; frame < 20; frame++)
        {
            Host.TriggerStay(P.player, Find("PoolWater"));
            Host.Frame();
        }
        Assert.Equal(checkpoint, P.player.transform.position);
    }
}
