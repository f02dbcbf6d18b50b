/*
 * Holds the player's items and coins, rebuilds the inventory UI from them, and lets removable
 * items be dropped back into the world. Items are saved as ids and restored by indexing the item
 * database with those ids, so each item's id has to equal its position in that array. Update
 * closes an open inventory once the game is no longer paused, through the toggle in OpenInventory.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Inventory : MonoBehaviour, IDataPersistance
{
    public delegate void InventoryEvent();
    
    /// <summary>
    /// Raised after each item or coin change, including once per item in AcquireAllItems.
    /// </summary>
    public static event InventoryEvent ItemAdded;
    public static event InventoryEvent CoinAdded;

    public int coins = 0;
    public List<TheItem> items = new List<TheItem>();
    bool inventoryOn = false;
    public Transform itemContent;
    public GameObject inventoryItem;
    public ItemController[] inventoryItems;
    /// <summary>
    /// Set when the inventory opens; Update uses it to run the closing path once the game resumes.
    /// </summary>
    bool done;

    public void Add(TheItem theItem)
    {
        items.Add(theItem);
        ItemAdded?.Invoke();
    }
    public void AddCoin(int amount)
    {
        coins += amount;
        CoinAdded?.Invoke();
    }
    public void Remove(TheItem item, GameObject uiItem)
    {
        DropItem(item, uiItem);
    }
    /// <summary>
    /// The coin display appears only when coins &gt; 0. Existing rows are destroyed and one row is
    /// built per item; each row needs children named ItemName, ItemIcon and DropButton. The drop
    /// button shows only for removable items.
    /// </summary>
    public void ListItems()
    {
        MasterpieceSingletons.main.uIElements.coinsCount.text = coins.ToString();
        MasterpieceSingletons.main.uIElements.coinSpace.SetActive(coins > 0);

        foreach (Transform uiItem in itemContent)
        {
            Destroy(uiItem.gameObject);
        }

        foreach (var item in items)
        {
            GameObject obj = Instantiate(inventoryItem, itemContent);
            var itemName = obj.transform.Find("ItemName").GetComponent<TextMeshProUGUI>();
            var itemIcon = obj.transform.Find("ItemIcon");
            var dropButton = obj.transform.Find("DropButton");

            itemName.text = item.itemName;
            Instantiate(item.icon, itemIcon.transform);

            var itemDesc = obj.GetComponent<ItemDescription>();
            if (itemDesc != null)
                itemDesc.item = item;

            dropButton.gameObject.SetActive(item.removable);
        }
        SetInventoryItems();
    }
    void DropItem(TheItem item, GameObject uiItem)
    {
        // Anything within 2 units in front of the camera blocks the drop.
        if (Physics.Raycast(MasterpieceSingletons.main.playerManager.mainCamera.transform.position, MasterpieceSingletons.main.playerManager.mainCamera.transform.forward, 2))
        {
            MasterpieceSingletons.main.gameManager.BriefNotification("Need more open space to drop the item", 4);
            return;
        }

        // Spawned at the noclip point, then unparented so it stays in the world.
        Instantiate(item.prefab, MasterpieceSingletons.main.playerManager.noclipPoint.transform).transform.parent = null;
        items.Remove(item);
        // Random.Range with ints excludes the maximum, so this plays item_drop1 or item_drop2.
        MasterpieceSingletons.main.audioManager.Play("item_drop"+UnityEngine.Random.Range(1, 3));
        Destroy(uiItem);
    }
    void Update()
    {
        if (MasterpieceSingletons.main.gameManager.isMainMenu)
            return;

        // inventoryOn is set true so the toggle in OpenInventory flips it to false and runs the
        // closing path.
        if (done && !MasterpieceSingletons.main.gameManager.gamePaused)
        {
            inventoryOn = true;
            OpenInventory();
            done = false;
        }

        if (!MasterpieceSingletons.main.gameManager.gamePaused && MasterpieceSingletons.main.uIElements.inventoryTab.activeSelf)
            MasterpieceSingletons.main.uIElements.inventoryTab.SetActive(false);
    }
    void OpenInventory()
    {
        if (!MasterpieceSingletons.main.gameManager.isMainMenu)
        {
            int i = UnityEngine.Random.Range(1, 3);
            inventoryOn = !inventoryOn;
            MasterpieceSingletons.main.uIElements.inventoryTab.SetActive(inventoryOn);

            if (inventoryOn)
            {
                MasterpieceSingletons.main.gameManager.PauseGame();
                ListItems();
                done = true;

                MasterpieceSingletons.main.audioManager.Play("inv_open"+i);
            }
            else
            {
                MasterpieceSingletons.main.audioManager.Play("inv_close" + i);
                MasterpieceSingletons.main.gameManager.ResumeGame();
            }
        }
    }
    /// <summary>
    /// Pairs each ItemController under itemContent with the item at the same index.
    /// </summary>
    public void SetInventoryItems()
    {
        Array.Clear(inventoryItems, 0, inventoryItems.Length);
        inventoryItems = itemContent.GetComponentsInChildren<ItemController>();
        for (int i = 0; i < items.Count; i++)
        {
            if (inventoryItems[i].GetComponent<ItemController>() == null)
            {
                RemoveFromArray(ref inventoryItems, i);
            }
            else
                inventoryItems[i].AddItem(items[i]);
        }
    }
    /// <summary>
    /// Shifts later entries left, then shrinks the array by one. Example: [a, b, c] with index 1
    /// becomes [a, c].
    /// </summary>
    private void RemoveFromArray<T>(ref T[] arr, int index)
    {
        for (int i = index; i < arr.Length - 1; i++)
        {
            arr[i] = arr[i + 1];
        }
        Array.Resize(ref arr, arr.Length - 1);
    }
    public void AcquireAllItems()
    {
        for (int i = 0; i < MasterpieceSingletons.main.itemDatabase.items.Length; i++)
        {
            Add(MasterpieceSingletons.main.itemDatabase.items[i]);
        }
    }
    /// <summary>
    /// Replaces the current items with the database entries at the saved ids.
    /// </summary>
    public void LoadData(GameData data)
    {
        items.Clear();
        for (int i = 0; i < data.inv_itemsIds.Count; i++)
        {
            items.Add(MasterpieceSingletons.main.itemDatabase.items[data.inv_itemsIds[i]]);
        }
        coins = data.coins;
    }
    public void SaveData(GameData data)
    {
        data.inv_itemsIds.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            data.inv_itemsIds.Add(items[i].id);
        }
        data.coins = coins;
    }
    /// <summary>
    /// Compares the list against the database entry at index itemID.
    /// </summary>
    public bool HasItem(int itemID)
    {
        return items.Contains(MasterpieceSingletons.main.itemDatabase.items[itemID]);
    }
}
