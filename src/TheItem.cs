/*
 * An item asset made from the editor's create menu. SpecialItem shows its description in a
 * notification and adds the asset to the inventory.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Item/Create Item")]
public class TheItem : ScriptableObject
{
    public int id;
    public string itemName;

    [TextArea(5, 10)]
    public string itemDescription;
    public GameObject icon;
    public GameObject prefab;
    public bool removable;
}
