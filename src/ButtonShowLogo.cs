using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Moves the shared spinning logo onto this button on hover or select, and hides it on exit, submit
/// or disable.
/// </summary>
public class ButtonShowLogo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, ISubmitHandler
{
    [SerializeField]
    private Transform logoPos;
    private bool showlogo;

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowLogo(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ShowLogo(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        ShowLogo(true);
    }

    private void ShowLogo(bool on)
    {
        // showlogo is never set here, so it is false by default and every call returns early.
        if (!showlogo) { return; }
        MasterpieceSingletons.main.uIElements.spinningLogo.transform.position = logoPos.position;
        MasterpieceSingletons.main.uIElements.spinningLogo.SetActive(on);
    }

    private void OnDisable()
    {
        ShowLogo(false);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ShowLogo(false);
    }
}
