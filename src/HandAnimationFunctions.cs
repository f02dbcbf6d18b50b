/*
 * Public hooks that do three things: open the inventory menu and pause the game, fill the two book
 * pages with the map briefing and quest list text, and play a 3D sound at this object's position.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HandAnimationFunctions : MonoBehaviour
{
    bool inventoryOpen; 
    [SerializeField] TextMeshProUGUI book_text_left;
    [SerializeField] TextMeshProUGUI book_text_right;
    public void OpenInventory()
    {
        // The menu is opened only on calls that find the flag false, but every call flips it.
        // Calls therefore alternate between opening the inventory and only toggling the flag.
        if(!inventoryOpen)
        {
            MasterpieceSingletons.main.uIElements.menuStateMachine.SwitchGameMenuUI(0);
            MasterpieceSingletons.main.inventory.ListItems();
            MasterpieceSingletons.main.gameManager.PauseGame();
        }

        inventoryOpen = !inventoryOpen;
    }

    public void RefreshBookText()
    {
        book_text_left.text = MasterpieceSingletons.main.uIElements.mapBoardSystem.allBrief;
        book_text_right.text = MasterpieceSingletons.main.gameManager.GetQuestList();
    }

    public void PlaySound(string name)
    {
        MasterpieceSingletons.main.audioManager.Play3D(name,this.transform.position);
    }

    public void BookOpen()
    {
        bookOpen = !bookOpen;
    }

    bool bookOpen = true;
}
