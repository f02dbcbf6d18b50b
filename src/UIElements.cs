/*
 * Exposes the scene's HUD, menu, notification, map and loading UI as public fields on one
 * component, and swaps the crosshair sprite by index or by crosshair type.
 */
using NavMeshPlus.Extensions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JetBrains.Annotations;

public class UIElements : MonoBehaviour
{
    /// <summary>
    /// The enum values double as indices: CROSSHAIR_HAND is 0 and CROSSHAIR_MAGIC is 1, so
    /// crosshairs must hold those sprites in that order.
    /// </summary>
    public enum crosshair_type { CROSSHAIR_HAND, CROSSHAIR_MAGIC }

    [SerializeField] public MenuStateMachine menuStateMachine;

    [SerializeField] public GameObject mainMenu;


    [SerializeField] public Animator uiAnim;
    [SerializeField] public Animator uiAnim_guide;


    [SerializeField] public TMP_Text coinsCount;
    [SerializeField] public TMP_Text notif_txt;
    [SerializeField] public TMP_Text brief;

    [SerializeField] public TMP_Text not_guide_txt;

    [SerializeField] public TMP_Text notif_nextTxt;

    [SerializeField] public Sprite[] crosshairs;
    [SerializeField] public Sprite[] localMaps;

    [SerializeField] public GameObject[] QTEIcons;

    [SerializeField] public Image crosshair;

    [SerializeField] public Image not_button_mask;

    [SerializeField] public GameObject notification;

    [SerializeField] public Animator notAnim;
    
    [SerializeField] public GameObject eee;
    [SerializeField] public GameObject star;
    [SerializeField] public GameObject classic;

    [SerializeField] public GameObject mapBoard;

    [SerializeField] public GameObject mainMap;

    [SerializeField] public GameObject localMap;

    [SerializeField] public GameObject inventoryTab;

    [SerializeField] public GameObject briefObj;

    [SerializeField] public GameObject hud;

    [SerializeField] public GameObject coinSpace;

    [SerializeField] public MapBoardSystem mapBoardSystem;

    [SerializeField] public ConfirmationPopupMenu confirmationPopupMenu;

    [SerializeField] public GameObject loading_screen;
    [SerializeField] public Slider loading_bar;

    [SerializeField] public GameObject spinningLogo;

    [SerializeField] public TextMeshProUGUI playerHealth;
    [SerializeField] public TextMeshProUGUI playerAmmo;

    /// <summary>
    /// There is no bounds check, so an index outside crosshairs throws IndexOutOfRangeException and
    /// leaves the sprite unchanged.
    /// </summary>
    public void ChangeCrosshairImage(int crosshairArrayIndex)
    {
        crosshair.sprite = crosshairs[crosshairArrayIndex];
    }

    public void ChangeCrosshairImage(crosshair_type type)
    {
        // Casting reuses the int overload; for example, CROSSHAIR_MAGIC becomes 1 and shows
        // crosshairs[1].
        ChangeCrosshairImage((int)type);
    }
}
