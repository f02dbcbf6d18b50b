using System.Linq;
using UnityEngine;

/// <summary>
/// Items, keys and doors: a coin and a poppy taken the same way, special items that unlock their
/// doors, the ferryman's god's key, a weapon pickup, doors (locked, unlockable with a key, closing
/// by themselves), a gate opened by two pressure plates and a plate that only its stone presses.
/// The things the player uses stand in a ring around the spawn at the camera's height, each on its
/// own heading, so turning the camera there aims at it; the plates lie on the ground further off.
/// </summary>
public static partial class Game
{
    /// <summary>Headings (degrees from +z) of the things in the ring around the spawn.</summary>
    public const float AutoDoorHeading = 45, CoinHeading = 90, PotionHeading = 135, HermesHeading = 180,
        DoorKeyHeading = 225, KeyDoorHeading = 270, SealedDoorHeading = 315, PoppyHeading = 22.5f;

    static partial void ItemsWorld(string scene)
    {
        if (scene != "Forest") return;
        Coin("ForestCoin", Heading(CoinHeading, 1.5f));
        Coin("ForestPoppy", Heading(PoppyHeading, 1.5f), Items[3]);
        SpecialItem("PotionItem", Heading(PotionHeading, 1.5f), Items[1], Door<Door>("PotionDoor", Heading(PotionHeading, 3.5f), "locked", true));
        HermesKey("HermesKey", Heading(HermesHeading, 1.5f), Door<Door>("HermesDoor", Heading(HermesHeading, 3.5f), "locked", true));
        SpecialItem("DoorKeyItem", Heading(DoorKeyHeading, 1.5f), Items[0]);
        Door<Door>("KeyDoor", Heading(KeyDoorHeading, 1.5f), "locked", true, "unlockable", true, "keyName", "Door Key", "key_itemID", 0);
        Door<Door>("SealedDoor", Heading(SealedDoorHeading, 1.5f), "locked", true);
        Door<Door>("AutoDoor", Heading(AutoDoorHeading, 1.5f), "autoclose", true, "closeTimer", 3f);

        Door_multi_input gate = Door<Door_multi_input>("GateDoor", new Vector3(-10, 1.6f, -6), "locked", true, "desired_inputs", 2,
            "interactable", false);
        Plate("GatePlateA", new Vector3(-8, 0, -8), gate);
        Plate("GatePlateB", new Vector3(-12, 0, -8), gate);
        GameObject stone = Obj("PlateStone", null, new Vector3(8, 0.3f, -6));
        Box(stone, Vector3.one * 0.4f);
        stone.AddComponent<Rigidbody>();
        stone.AddComponent<SimpleHoldable>();
        Plate("StonePlate", new Vector3(8, 0, -8), Door<Door>("StoneDoor", new Vector3(10, 1.6f, -6), "locked", true),
            "useSpecialObj", true, "specialObj", stone, "clueObj", Obj("StoneClue", null, new Vector3(8, 0.5f, -9)));
        WeaponPickup("SwordPickup", new Vector3(0, 0.5f, -8), 1);
    }

    /// <summary>A point at the camera's height, the given distance from the spawn on a heading.</summary>
    public static Vector3 Heading(float heading, float distance)
        => Quaternion.Euler(0, heading, 0) * Vector3.forward * distance + new Vector3(0, 1.6f, 0);

    /// <summary>A coin (item index 4), or the given item at its own index, inside the object it hides when taken.</summary>
    public static Item Coin(string name, Vector3 position, TheItem item = null)
    {
        GameObject coin = Obj("Coin", Obj(name, null, position));
        Box(coin, Vector3.one * 0.3f);
        return Add<Item>(coin, "id", name, "itemIndex", item != null ? item.id : 4, "theItem", item, "anim", coin.AddComponent<Animator>());
    }

    /// <summary>An inventory item lying in the world; taking it unlocks the door, if any.</summary>
    public static SpecialItem SpecialItem(string name, Vector3 position, TheItem item, Door door = null)
    {
        GameObject go = Obj(name, null, position);
        Box(go, Vector3.one * 0.3f);
        go.AddComponent<Rigidbody>();
        return Add<SpecialItem>(go, "theItem", item, "door", door != null ? door.gameObject : null, "part", Particles(go, "Sparkles"));
    }

    public static Hermes_key HermesKey(string name, Vector3 position, Door door)
    {
        GameObject go = Obj(name, null, position);
        Box(go, Vector3.one * 0.3f);
        return Add<Hermes_key>(go, "door", door.gameObject, "theItem", Items[2]);
    }

    /// <summary>A door 2.2 high standing on the ground under the given point, its leaf turned by the "open" bool.</summary>
    public static T Door<T>(string name, Vector3 position, params object[] values) where T : Door
    {
        GameObject door = Obj(name, null, new Vector3(position.x, 1.1f, position.z));
        Box(door, new Vector3(1, 2.2f, 1));
        return Add<T>(door, new object[] { "anim", door.AddComponent<Animator>(), "id", name }.Concat(values).ToArray());
    }

    /// <summary>A pressure plate lying on the ground, driving its door.</summary>
    public static PressurePlate Plate(string name, Vector3 position, Door door, params object[] values)
    {
        GameObject plate = Obj(name, null, position);
        Box(plate, new Vector3(1, 0.1f, 1), true);
        plate.AddComponent<AudioSource>().clip = Clip("plate_click", 0.3f);
        return Add<PressurePlate>(plate, new object[] { "door", door, "anim", plate.AddComponent<Animator>(), "id", name }.Concat(values).ToArray());
    }

    public static Pickup WeaponPickup(string name, Vector3 position, int weaponIndex)
    {
        GameObject go = Obj(name, null, position);
        Box(go, Vector3.one * 0.5f, true);
        return Add<Pickup>(go, "weaponPickup", true, "weaponIndex", weaponIndex);
    }
}
