/*
 * Removing the item takes the item read at that moment from the sibling ItemDescription, not the
 * one stored by AddItem, and passes it to the inventory together with this UI object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
    private TheItem item;
    public Button dropButton;

    public void RemoveItem()
    {
        
        item = GetComponent<ItemDescription>().item;
        MasterpieceSingletons.main.inventory.Remove(item, this.gameObject);

    }

    public void AddItem(TheItem newItem)
    {
        item = newItem;
    }
}
