/*
 * Keeps the latest scroll-wheel vector from the UI controls and, each time the object is enabled,
 * resets both scrollbars to 0 at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SimpleScrolling : MonoBehaviour, IInputBinds
{
    [SerializeField] Scrollbar scrollbar1;
    [SerializeField] Scrollbar scrollbar2;
    [SerializeField] RectTransform object_toScroll;
    [SerializeField] RectTransform object2_toScroll;
    Vector2 scrollValue;
    [SerializeField] float scrollSens;

    [SerializeField] int steps;

    public void RefreshBinds(PlayerControlls controlls)
    {
        controlls.UI.ScrollWheel.performed += x => { scrollValue = x.ReadValue<Vector2>(); };
    }

    void ScrollObj()
    {

        // This also cancels any scrollbar reset still waiting from OnEnable.
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartCoroutine(ScrollBarReset());
    }

    IEnumerator ScrollBarReset()
    {
        // Delaying to the end of the frame sets the values after that frame's updates and
        // rendering.
        yield return new WaitForEndOfFrame();
        scrollbar1.value = 0;
        scrollbar2.value = 0;
    }
}
