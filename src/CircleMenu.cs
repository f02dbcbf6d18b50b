/*
 * Drives a radial menu from input actions. Holding the menu action opens it and turns player look
 * off, and releasing it closes it and opens whichever item the buttons last wrote into
 * selected_menu_index. The map, inventory and journal actions open items 1 to 3 directly. menuOn
 * remembers the open item, with 0 meaning none. RefreshBinds must run before the first radial
 * open, because the bind labels read the stored controls.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class CircleMenu : MonoBehaviour, IInputBinds
{
    [SerializeField]
    private GameObject circleMenu;

    public int selected_menu_index;
    private int menuOn;

    [SerializeField]
    private TextMeshProUGUI bind_map;
    [SerializeField]
    private TextMeshProUGUI bind_journal;
    [SerializeField]
    private TextMeshProUGUI bind_inventory;

    private PlayerControlls currentControlls;

    private void OpenCircleMenu(bool open, bool radialMenu = false)
    {
        // The classic HUD is shown only when closing with no button hovered, e.g. closing over
        // button 2 passes false, which hides the HUD and crosshair while item 2 opens.
        bool showClassicHud = (selected_menu_index == 0 && open == false);
        if (MasterpieceSingletons.main.gameManager.gamePaused)
        {
            MasterpieceSingletons.main.gameManager.ResumeGame();
        }
        circleMenu.SetActive(open);
        MasterpieceSingletons.main.gameManager.PlayerLookToggle(!open, true, true);

        OpenInvItem(selected_menu_index, showClassicHud, radialMenu);

        if (open == true & radialMenu == true)
        {
            MasterpieceSingletons.main.audioManager.Play3D("radial_menu", MasterpieceSingletons.main.playerManager.player.transform.position);

        bind_inventory.text = currentControlls.UI.Inventory.GetBindingDisplayString(0);
        bind_journal.text = currentControlls.UI.Journal.GetBindingDisplayString(0);
        bind_map.text = currentControlls.UI.Map.GetBindingDisplayString(0);
        }
        selected_menu_index = 0; // Disables button view in the next frame (pls check 'CircleMenu_Button.cs')
    }
    /// <summary>
    /// On a direct key close, index 0 is rerun through OpenCircleMenu, which shows the classic HUD
    /// and sets the hands Inv value to 0 before menuOn is cleared. Radial calls return early.
    /// </summary>
    private void CloseAction(bool radialMenu)    // What actually happens after closing the menu
    {
        if (radialMenu)
        {
            return;
        }
        selected_menu_index = 0;
        OpenCircleMenu(false, false);
    }

    private void OpenInvItem(int selectedIndex, bool pickedMenu = true, bool radialMenu = false)
    {
        Cursor.visible = false;
        MasterpieceSingletons.main.uIElements.classic.SetActive(pickedMenu);
        MasterpieceSingletons.main.uIElements.crosshair.gameObject.SetActive(pickedMenu);

        // Pressing the index that is already open closes it: with menuOn at 2, inventory again
        // goes here. Index 0 with nothing open also lands here.
        if(menuOn == selectedIndex)     // Closes the action
        {
            CloseAction(radialMenu);
            menuOn = 0;
            return;
        }
        MasterpieceSingletons.main.playerManager.handsAnim.SetInteger("Inv", selectedIndex);
        menuOn = selectedIndex;
    }


    public void RefreshBinds(PlayerControlls controlls)
    {
        controlls.UI.CircleMenu.started += _ => OpenCircleMenu(true, true);
        controlls.UI.CircleMenu.canceled += _ => OpenCircleMenu(false, true);
        // Pause closes the radial menu the same way that releasing the menu action does.
        controlls.UI.Pause.started += _ => OpenCircleMenu(false, true);

        controlls.UI.Map.started += _ => OpenInvItem(1);
        controlls.UI.Inventory.started += _ => OpenInvItem(2);
        controlls.UI.Journal.started += _ =>OpenInvItem(3);
        currentControlls = controlls;
    }

}
