/*
 * While the pointer is over this UI element, a description panel shows the item's description, or
 * a fallback text when no item is assigned; the panel hides when the pointer leaves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDescription : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TheItem item;
    [SerializeField]
    private GameObject descriptionObj;
    [SerializeField]
    private TextMeshProUGUI text;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
        {
            text.text = item.itemDescription;
        }
        else
        {
            text.text = "Missing item description";
        }
        descriptionObj.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        descriptionObj.SetActive(false);
    }
}
