using UnityEngine;

/// <summary>
/// The player's playground, away from the spawn: teleporters take the player to its bays, which
/// stand in a row along z, each looked at facing +x from its spot: a magic flower, a
/// crate to hold, a mushroom, the weapons with a target, the movement bay (no-jump area, jumping
/// floor, repelling stone, a ledge), water with its checkpoint, and the open bay with nothing ahead
/// but a log rolling in from the side; the other hazards (thorns, a campfire, the fall-out plane) lie
/// behind the bays. The player also carries belowY.
/// </summary>
public static partial class Game
{
    static partial void PlayerWorld(string scene)
    {
        Playground.Build();
    }

    public static class Playground
    {
        /// <summary>The first bay's spot; the bays follow every 10 units along z.</summary>
        public static readonly Vector3 Origin = new Vector3(120, 0, -120);
        public const int MagicBay = 0, HoldBay = 1, MushroomBay = 2, WeaponBay = 3, MoveBay = 4, WaterBay = 5, OpenBay = 6;
        /// <summary>The bays' names: a teleporter "To&lt;Name&gt;Bay" takes the player to each.</summary>
        public static readonly string[] Bays = { "Magic", "Hold", "Mushroom", "Weapon", "Move", "Water", "Open" };
        /// <summary>The bays face +x.</summary>
        public const float Heading = 90;

        public static Vector3 Bay(int bay) => Origin + new Vector3(0, 0, 10 * bay);
        /// <summary>A point of a bay: ahead of its spot (+x), up, and to the side (+z).</summary>
        public static Vector3 At(int bay, float ahead, float up = 1.6f, float side = 0) => Bay(bay) + new Vector3(ahead, up, side);
        /// <summary>The hazards lie in a row behind the bays, the teleporters in a row behind them.</summary>
        public static Vector3 Hazard(int n) => Origin + new Vector3(-10, 1, 10 * n);

        public static void Build()
        {
            GameObject.FindWithTag("Player").AddComponent<belowY>();
            for (int bay = 0; bay < Bays.Length; bay++)
                Teleporter("To" + Bays[bay] + "Bay", Origin + new Vector3(-20, 1, 10 * bay), Spot(Bays[bay] + "Bay", Bay(bay)));

            Flower("MagicFlower", At(MagicBay, 8));
            Crate("HoldCrate", At(HoldBay, 2.5f));
            Add<MovableObject>(Crate("HoldStatue", At(HoldBay, 0, 1.6f, 2.5f)), "id", "HoldStatue");
            Mushroom("HealingMushroom", At(MushroomBay, 2), 20);
            Target("TargetDummy", At(WeaponBay, 10));
            WeaponGift("SwordGift", At(WeaponBay, 0, 1, -3), 1);
            WeaponGift("GunGift", At(WeaponBay, 0, 1, 3), 2);

            Zone<NoJumpArea>("NoJumpZone", At(MoveBay, 0, 1, -3), new Vector3(4, 2, 4));
            JumpingFloor("LaunchFloor", At(MoveBay, -4, 0));
            Zone<RepelPlayer>("RepelStone", At(MoveBay, 0, 1, 4), new Vector3(2, 2, 2));
            Box(Obj("ClimbLedge", null, At(MoveBay, 1.1f, 2.25f)), new Vector3(1, 4.5f, 3));

            GameObject returnPos = Spot("WaterReturnPoint", At(WaterBay, 0, 0, -2));
            returnPos.tag = "ReturnPos";
            returnPos.layer = 2;
            Box(returnPos, Vector3.one * 0.2f, true);
            Water("PoolWater", At(WaterBay, 6, -0.5f), returnPos.transform);
            Checkpoint("WaterCheckpoint", At(WaterBay, 2, 1), returnPos.transform);

            Zone<DamagePlayerTrigger>("ThornBush", Hazard(0), Vector3.one, "minchangeHealth", -30f, "maxchangeHealth", -30f);
            Campfire("Bonfire", Hazard(1), -20);
            Log("RollingLog", At(OpenBay, 0, 0, 2), new Vector3(0, 0, -20), -10);
            Zone<ReturnToStart>("FallOutPlane", Hazard(2) + new Vector3(0, -60, 0), new Vector3(50, 1, 50));
        }

        /// <summary>An empty point facing the bays' heading.</summary>
        public static GameObject Spot(string name, Vector3 position)
        {
            GameObject spot = Obj(name, null, position);
            spot.transform.rotation = Quaternion.Euler(0, Heading, 0);
            return spot;
        }

        /// <summary>A trigger volume (on Ignore Raycast, so the hands' rays pass it) with one script.</summary>
        public static T Zone<T>(string name, Vector3 position, Vector3 size, params object[] values) where T : Component
            => Add<T>(Trigger(name, null, position, size), values);

        public static TeleportOnTrigger Teleporter(string name, Vector3 position, params GameObject[] destinations)
            => Zone<TeleportOnTrigger>(name, position, Vector3.one * 2,
                "telepositions", System.Array.ConvertAll(destinations, d => d.transform));

        /// <summary>A closed flower that the magic opens (Jumppad).</summary>
        public static Jumppad Flower(string name, Vector3 position)
        {
            GameObject go = Obj(name, null, position);
            Box(go, Vector3.one);
            return Add<Jumppad>(go, "anim", go.AddComponent<Animator>(), "closed", true,
                "hintPart", Particles(go, "Hint"), "hintPart_small", Particles(go, "SmallHint"));
        }

        public static GameObject Crate(string name, Vector3 position)
        {
            GameObject go = Obj(name, null, position);
            Box(go, Vector3.one * 0.5f);
            go.AddComponent<Rigidbody>();
            go.AddComponent<SimpleHoldable>();
            return go;
        }

        public static Mushroom Mushroom(string name, Vector3 position, float heal)
        {
            GameObject go = Obj(name, null, position);
            Box(go, Vector3.one * 0.5f);
            return Add<Mushroom>(go, "minHealthAmount", heal, "maxHealthAmount", heal);
        }

        public static Target Target(string name, Vector3 position)
        {
            GameObject go = Obj(name, null, position);
            Box(go, new Vector3(1, 2, 1));
            go.AddComponent<Rigidbody>();
            Obj("Mesh", go).AddComponent<MeshRenderer>();
            return Add<Target>(go, "id", name, "destroy_part_name", "wood_destr", "destroy_sound_name", "wood_break1");
        }

        public static Pickup WeaponGift(string name, Vector3 position, int weaponIndex)
            => Zone<Pickup>(name, position, Vector3.one, "weaponPickup", true, "weaponIndex", weaponIndex);

        /// <summary>A floor that launches along the line to its marker above it.</summary>
        public static JumpingFloor JumpingFloor(string name, Vector3 position)
        {
            GameObject go = Obj(name, null, position);
            go.layer = 2;
            Box(go, new Vector3(2, 0.2f, 2), true);
            return Add<JumpingFloor>(go, "jump_part", Particles(go, "Petals"), "dir_obj", Obj("Up", go, Vector3.up).transform);
        }

        public static Water Water(string name, Vector3 position, Transform backPos)
        {
            GameObject go = Obj(name, null, position);
            go.layer = 4;
            Box(go, new Vector3(8, 1, 8), true);
            return Add<Water>(go, "backPos", backPos);
        }

        /// <summary>A stone by the water that moves the water's return point onto itself.</summary>
        public static CheckpointWater Checkpoint(string name, Vector3 position, Transform returnPos)
        {
            GameObject go = Obj(name, null, position);
            Box(go, new Vector3(1, 2, 1));
            return Add<CheckpointWater>(go, "returnPos", returnPos, "thisPos", Obj("Spot", go, new Vector3(-1, -1, 0)).transform,
                "part", Particles(go, "Glow"));
        }

        /// <summary>Fire whose flames hurt the player who steps in.</summary>
        public static Fire Campfire(string name, Vector3 position, float damage)
        {
            Fire fire = Zone<Fire>(name, position, Vector3.one);
            Add<DamagePlayerTrigger>(fire.gameObject, "minchangeHealth", damage, "maxchangeHealth", damage);
            return fire;
        }

        /// <summary>A log rolled by its animation (a kinematic body at the given velocity) that knocks and hurts the player.</summary>
        public static BumpImpact Log(string name, Vector3 position, Vector3 velocity, float damage)
        {
            GameObject go = Obj(name, null, position);
            go.layer = 2;
            Box(go, new Vector3(0.6f, 0.6f, 3), true);
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.velocity = velocity;
            Add<DamagePlayerTrigger>(go, "minchangeHealth", damage, "maxchangeHealth", damage);
            return Add<BumpImpact>(go, "rb", rb, "camAnim", GameObject.FindWithTag("MainCamera").GetComponent<Animator>());
        }
    }
}
