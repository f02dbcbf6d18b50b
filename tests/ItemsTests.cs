/*
 * Plays through the Forest's items with a fresh game per test: Aim turns the camera to a recorded
 * heading, Use presses the hold button, and assertions read the inventory, door animators, UI text
 * and echoed sounds. Start creates the game before hooking the echo, so only what follows is
 * recorded, and the writer is never cleared, so a sound check covers the whole test. OpenInventory
 * goes through the radial menu and then sends the hands' animation event that shows the tab.
 */
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Coins, special items and keys, the inventory and doors, as the player takes and uses them in
/// the Forest: the player turns to the thing's heading and presses the hold button.
/// </summary>
public class ItemsTests : World
{
    /// <summary>
    /// Nothing writes into this until Start hooks it, after NewGame has run.
    /// </summary>
    readonly StringWriter seen = new StringWriter();

    static MasterpieceSingletons Main => MasterpieceSingletons.main;
    static Inventory Inventory => Main.inventory;

    /// <summary>A new game, with what the player sees and hears from here on kept.</summary>
    void Start()
    {
        NewGame();
        Host.Echo = seen;
    }

    /// <summary>
    /// RotateCamera takes pitch first, then heading; a pitch of -60, as in the drop test, looks up
    /// at the sky.
    /// </summary>
    static void Aim(float heading, float pitch = 0) => Main.playerManager.playerLook.RotateCamera(pitch, heading);

    /// <summary>The hold button: takes, uses or holds what the camera looks at.</summary>
    static void Use()
    {
        Host.Press("Player/HoldObject");
        Host.Frame();
    }

    static string Brief => Main.uIElements.brief.text;
    static bool Open(string door) => Find(door).GetComponent<Animator>().GetBool("open");

    /// <summary>The radial menu's inventory page, then the hands' animation event.</summary>
    void OpenInventory()
    {
        Host.Hold("UI/CircleMenu");
        Host.Frame();
        Host.PointerEnter(Find("CircleMenu/Inventory"));
        Host.Release("UI/CircleMenu");
        Host.Frame();
        // Inv at 2 shows the hands were set to the inventory animation; the tab itself opens only
        // when the OpenInventory message arrives, as the animation event would send it.
        Assert.Equal(2, Main.playerManager.handsAnim.GetInteger("Inv"));
        Host.Send(Main.playerManager.handsAnim.gameObject, "OpenInventory");
        Host.Frame();
    }

    public override void Dispose()
    {
        Host.Echo = null;
        base.Dispose();
    }

    [Fact]
    public void CoinIsTakenHiddenAndCountedInTheInventoryAndAnotherItemListed()
    {
        Start();
        // The poppy is taken as items[3] and hidden; the coin is counted rather than listed,
        // hidden, and plays its sound and the pooled coin_take particles.
        Aim(Game.PoppyHeading);
        Use();
        Assert.Equal(new[] { Main.itemDatabase.items[3] }, Inventory.items);
        Assert.False(Find("ForestPoppy").activeSelf);

        Aim(Game.CoinHeading);
        Use();

        Assert.Equal(1, Inventory.coins);
        Assert.False(Find("ForestCoin").activeSelf);
        Assert.Contains("[sound] coin_pickup", seen.ToString());
        Assert.True(Main.spawnObject.noPoolParticles["coin_take"].isPlaying);

        // The opened tab shows the coin space with a count of 1.
        OpenInventory();
        Assert.True(Main.uIElements.coinSpace.activeInHierarchy);
        Assert.Equal("1", Main.uIElements.coinsCount.text);
    }

    [Fact]
    public void SpecialItemsAndKeysGoToTheInventoryAndUnlockTheirDoors()
    {
        Start();
        TheItem[] items = Main.itemDatabase.items;
        Aim(Game.PotionHeading);
        Use();
        Assert.Empty(Inventory.items); // a fresh item is only held until its cooldown runs out
        // After the second press and ten seconds, the next press puts the potion into the
        // inventory as items[1] with its note.
        Use();
        Host.RunSeconds(10);

        Use();
        Host.Frame();
        Assert.Equal(new[] { items[1] }, Inventory.items);
        Assert.Equal("The Potion.", Main.uIElements.notif_txt.text);
        Use(); // the potion is gone: the ray meets its door, unlocked
        Assert.True(Open("PotionDoor"));

        // The Hermes key goes straight in as items[2] and is hidden with its pickup sound; the
        // next press opens HermesDoor.
        Aim(Game.HermesHeading);
        Use();
        Assert.Equal(new[] { items[1], items[2] }, Inventory.items);
        Assert.False(Find("HermesKey").activeSelf);
        Assert.Contains("[sound] hermes_key_pickup", seen.ToString());
        Use();
        Assert.True(Open("HermesDoor"));

        // The sword is taken by trigger, marks weapons[1] as obtained and removes its Pickup
        // object.
        Host.TriggerEnter(Main.playerManager.player, Find("SwordPickup"));
        Host.Frame();
        Assert.Equal("Acquired Sword!", Brief);
        Assert.True(Host.Get<Weapon[]>(Main.playerManager.viewmodel, "weapons")[1].obtained);
        Assert.DoesNotContain(Object.FindObjectsOfType<Pickup>(), p => p.name == "SwordPickup");
    }

    [Fact]
    public void InventoryListsItemsDescribesThemAndDropsThemWhereThereIsRoom()
    {
        Start();
        TheItem[] items = Main.itemDatabase.items;
        // Added directly, with the camera on the key door; the tab pauses the game and lists rows
        // in the order the items were added.
        Inventory.Add(items[0]);
        Inventory.Add(items[2]);
        Aim(Game.KeyDoorHeading);
        OpenInventory();

        Assert.True(Main.uIElements.inventoryTab.activeSelf);
        Assert.True(Main.gameManager.gamePaused);
        Transform[] rows = Inventory.itemContent.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "Door Key", "Hermes Key" }, rows.Select(r => r.Find("ItemName").GetComponent<TextMeshProUGUI>().text));
        // Only the Door Key row offers a drop button, and each row's icon holds one child.
        Assert.Equal(new[] { true, false }, rows.Select(r => r.Find("DropButton").gameObject.activeSelf));
        Assert.All(rows, r => Assert.Equal(1, r.Find("ItemIcon").childCount));

        // Hovering a row shows its description, and leaving hides it again.
        Host.PointerEnter(rows[1].gameObject);
        Assert.True(rows[1].Find("Description").gameObject.activeSelf);
        Assert.Equal("The Hermes Key.", rows[1].Find("Description/Text").GetComponent<TextMeshProUGUI>().text);
        Host.PointerExit(rows[1].gameObject);
        Assert.False(rows[1].Find("Description").gameObject.activeSelf);

        // The door stands right in front: no room.
        Host.Click(rows[0].Find("DropButton").gameObject);
        Host.Frame();
        Assert.Equal("Need more open space to drop the item", Brief);
        Assert.Equal(2, Inventory.items.Count);

        // Looking up, the drop succeeds: the row is destroyed, and a Door Key clone appears
        // unparented at the player's noclip point.
        Aim(0, -60); // up at the open sky
        Host.Click(rows[0].Find("DropButton").gameObject);
        Host.Frame();
        Assert.Equal(new[] { items[2] }, Inventory.items);
        Assert.True(rows[0] == null);
        Assert.Contains("[sound] item_drop", seen.ToString());
        GameObject dropped = Object.FindObjectsOfType<SimpleHoldable>().Single(h => h.name == "Door Key(Clone)").gameObject;
        Assert.Null(dropped.transform.parent);
        Assert.Equal(Main.playerManager.noclipPoint.position, dropped.transform.position);
    }

    [Fact]
    public void DoorsOpenAndCloseUnlockWithTheKeyAndRefuseWhenLocked()
    {
        Start();
        // Without items[0] the key door refuses; with the key, the same press unlocks and opens
        // it, and the next press closes it.
        Aim(Game.KeyDoorHeading);
        Use();
        Assert.Equal("Need Door Key to unlock these doors", Brief);
        Assert.False(Open("KeyDoor"));

        Inventory.Add(Main.itemDatabase.items[0]);
        Use();
        Assert.Equal("Unlocked!", Brief);
        Assert.True(Open("KeyDoor"));
        Assert.Contains("[sound] door_open", seen.ToString());
        Use();
        Assert.False(Open("KeyDoor"));
        Assert.Contains("[sound] door_close", seen.ToString());

        // The sealed door refuses even though the key is now held.
        Aim(Game.SealedDoorHeading);
        Use();
        Assert.Equal("Locked!", Brief);
        Assert.False(Open("SealedDoor"));
    }

    [Fact]
    public void AutocloseDoorClosesAfterItsTimer()
    {
        Start();
        Aim(Game.AutoDoorHeading);
        Use();
        Assert.True(Open("AutoDoor"));

        // Still open at 2.9 s and closed by 3.1 s, so the timer ends between the two.
        Host.RunSeconds(2.9f);
        Assert.True(Open("AutoDoor"));
        Host.RunSeconds(0.2f);
        Assert.False(Open("AutoDoor"));
        Assert.Contains("[sound] door_close", seen.ToString());
    }

    [Fact]
    public void PlatesOpenTheirDoorsWhilePressed()
    {
        Start();
        Host.RunSeconds(2); // the plates first settle their doors to the released state
        GameObject player = Main.playerManager.player;

        // One plate alone leaves the gate shut, and pressing hold on it from (-10, 0, -4) facing
        // 180 does not open it; with the second plate also pressed, it opens.
        Host.TriggerEnter(player, Find("GatePlateA"));
        Host.Frame();
        Assert.False(Open("GateDoor"));
        // Used by hand, the gate counts no input: only the plates open it.
        player.transform.position = new Vector3(-10, 0, -4);
        Aim(180);
        Host.RunFrames(2);
        Use();
        Assert.False(Open("GateDoor"));
        Host.TriggerEnter(player, Find("GatePlateB"));
        Host.Frame();
        Assert.True(Open("GateDoor"));

        // The stone plate takes only its stone.
        Host.TriggerEnter(player, Find("StonePlate"));
        Host.Frame();
        Assert.False(Open("StoneDoor"));
        // PlateStone on the plate opens the door and hides StoneClue; taking it off shuts the door
        // and leaves it locked.
        Host.TriggerEnter(Find("PlateStone"), Find("StonePlate"));
        Host.Frame();
        Assert.True(Open("StoneDoor"));
        Assert.False(Find("StoneClue").activeSelf);
        Host.TriggerExit(Find("PlateStone"), Find("StonePlate"));
        Host.Frame();
        Assert.False(Open("StoneDoor"));
        Assert.True(Find("StoneDoor").GetComponent<Door>().locked);
    }
}
