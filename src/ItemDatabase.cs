/*
 * Holds the item array that Inventory indexes by saved item id.
 */
using UnityEngine;

public class ItemDatabase : MonoBehaviour
{
    [Header("ITEM DATABASE")]
    public TheItem[] items;
}
