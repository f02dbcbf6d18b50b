/*
 * Serves as a hover target on the radial menu. Entering writes this button's index into the
 * CircleMenu, so releasing the menu action opens that item, and exiting resets the index to 0.
 * Each hover eases the icon and mask toward a larger or normal scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CircleMenu_Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private int menu_index;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject mask;

    [SerializeField]
    private CircleMenu circleMenu;

    Vector3 smallScale = Vector3.one;
    Vector3 bigScale = new Vector3(1.5f, 1.5f, 1.5f);
    public void OnPointerEnter(PointerEventData eventData)
    {
        circleMenu.selected_menu_index = menu_index;
        StartCoroutine(ScaleButton(bigScale));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        circleMenu.selected_menu_index = 0;
        StartCoroutine(ScaleButton(smallScale));
    }



    private IEnumerator ScaleButton(Vector3 finalScale)
    {
        mask.SetActive(finalScale != smallScale);

        // progress starts at 0.3 and drops by frame time, so the easing lasts about 0.3 seconds.
        // Each frame moves a shrinking fraction of the remaining distance.
        float progress = 0.3f;
        while (progress >= 0)
        {
            icon.transform.localScale = Vector3.Lerp(icon.transform.localScale, finalScale, progress);
            mask.transform.localScale = Vector3.Lerp(mask.transform.localScale, finalScale * 1.1f, progress);
            progress -= Time.deltaTime;
            yield return null;
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        icon.transform.localScale = smallScale;
        mask.SetActive(false);
    }
}
