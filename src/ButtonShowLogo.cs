/*
 * Moves a shared spinning logo to this button's anchor and shows it while the pointer is over the
 * button or while the button is selected, then hides it on exit, submit or disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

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
        // Only the button that shows the logo hides it again.
        if (!on && !showlogo) { return; }
        // showlogo marks whether this button shows the logo, so a hide request from a button that
        // never showed it returns early above.
        showlogo = on;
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
