/*
 * Moves a UI element with the pointer and puts it back at its starting anchored position when
 * disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragable : MonoBehaviour, IDragHandler
{
    public Canvas canvas;
    RectTransform rectTransform;

    Vector2 defaultAnchoredPosition;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        defaultAnchoredPosition = rectTransform.anchoredPosition;
    }

    private void OnDisable()
    {
        rectTransform.anchoredPosition = defaultAnchoredPosition;
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // Dividing by the canvas scale factor turns the screen-pixel delta into canvas units, so
        // the element keeps pace with the pointer.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }
}
