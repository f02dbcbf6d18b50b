/*
 * Moves the menus between three MenuState objects. Start picks the main-menu state or the none
 * state from the game manager, and outside the main menu the Pause input alternates between the
 * pause and none states. Each state's EnterState gets this machine and the two root menu objects,
 * and it sets pauseMenuOn, pauses or resumes, and shows or closes panels. The other public methods
 * are button handlers for new game, continue, restart, credits, quit, and tab or console toggles.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MenuStateMachine : MonoBehaviour, IDataPersistance, IInputBinds
{
    public MainMenu_state mainMenu = new MainMenu_state();
    public PauseMenu_state pauseMenu = new PauseMenu_state();
    public None_state none_state = new None_state();

    bool mainMenuOn;
    [SerializeField] public bool pauseMenuOn;
    [SerializeField] public bool consoleMenuOn;

    [SerializeField] public GameObject[] menuOptionsUI;
    [SerializeField] public GameObject[] gameMenuTabsUI;
    [SerializeField] public GameObject pauseMenuUI;
    [SerializeField] public GameObject mainMenuUI;
    [SerializeField] public GameObject consoleUI;

    MenuState currentState;


    [SerializeField] ConfirmationPopupMenu conf_PopupMenu;

    [SerializeField] Button newGame_button;
    [SerializeField] Button continueGame_button;
    [SerializeField] TextMeshProUGUI continue_button_text;

    void Start()
    {
        // Read once here, and every later main-menu check uses this cached value.
        mainMenuOn = MasterpieceSingletons.main.gameManager.isMainMenu;

        if (mainMenuOn)
        {
            currentState = mainMenu;
            DisableButtonsDependingOnData();
        }
        else
        {
            currentState = none_state;
        }

        if (currentState != null)
        {
            currentState.EnterState(this, pauseMenuUI, mainMenuUI);
        }
    }

    //if there is no data, disable button
    public void DisableButtonsDependingOnData()
    {
        if (!MasterpieceSingletons.main.dataPersistanceManager.HasGameData())
        {
            continueGame_button.interactable = false;
            continue_button_text.enabled = false;
        }
    }


    /// <summary>
    /// Nothing is saved for menus; the empty bodies only fill the interface.
    /// </summary>
    public void LoadData(GameData data) { }

    public void SaveData(GameData data) { }

    public void NewGame()
    {
        // No profile is selected, so the new scene loads no save and starts from the new-game state.
        MasterpieceSingletons.main.dataPersistanceManager.ChangeSelectedProfileId(null);
        MasterpieceSingletons.main.gameManager.LoadScene("Forest", true);
    }

    public void ContinueGame()
    {
        // Turning both buttons off first stops further clicks from requesting a second load.
        continueGame_button.interactable = false;
        newGame_button.interactable = false;
        MasterpieceSingletons.main.gameManager.LoadScene(MasterpieceSingletons.main.dataPersistanceManager.GetLoadableSceneFromProfileId("", true), true);
    }

    public void RestartLevel()
    {
        // Confirm reloads the active scene by name. Cancel is empty, so it only hides the popup,
        // which ActivateMenu's handler does after running the action.
        conf_PopupMenu.ActivateMenu(
            "Are you sure you want to restart the level? All unsaved progress will be lost",
            delegate
            {
                MasterpieceSingletons.main.gameManager.LoadScene(SceneManager.GetActiveScene().name);
            },
            delegate { }
            );
    }

    public void LoadCredits()
    {
        MasterpieceSingletons.main.gameManager.LoadScene("Credits");
    }

    /// <summary>
    /// EnterState runs even when the state is already current, so re-entering None_state resumes
    /// and closes the menus again.
    /// </summary>
    public void SwitchState(MenuState state)
    {
        currentState = state;
        state.EnterState(this, pauseMenuUI, mainMenuUI);
    }

    /// <summary>
    /// Opening a hidden tab hides all the others, and picking the open tab hides it, leaving none
    /// shown. For example, with tab 0 open, index 2 shows only tab 2, and index 2 again hides
    /// everything. The sound plays only outside the main menu.
    /// </summary>
    public void SwitchMenuUI(int menuIndex)
    {
        if (!menuOptionsUI[menuIndex].activeSelf)
        {
            for (int i = 0; i < menuOptionsUI.Length; i++)
            {
                menuOptionsUI[i].gameObject.SetActive(i == menuIndex);
            }
        }
        else
        {
            menuOptionsUI[menuIndex].SetActive(false);
        }

        if (!mainMenuOn) MasterpieceSingletons.main.audioManager.Play3D("paper_scroll" + UnityEngine.Random.Range(1, 4).ToString(), this.transform.position);
    }

    /// <summary>
    /// Same toggle as SwitchMenuUI, but over gameMenuTabsUI, and the sound always plays.
    /// </summary>
    public void SwitchGameMenuUI(int menuIndex)
    {
        if (!gameMenuTabsUI[menuIndex].activeSelf)
        {
            for (int i = 0; i < gameMenuTabsUI.Length; i++)
            {
                gameMenuTabsUI[i].gameObject.SetActive(i == menuIndex);
            }
        }
        else
        {
            gameMenuTabsUI[menuIndex].SetActive(false);
        }

        MasterpieceSingletons.main.audioManager.Play3D("paper_scroll" + UnityEngine.Random.Range(1, 4).ToString(), this.transform.position);

    }

    /// <summary>
    /// In the main menu the Pause input does nothing, and leaving the pause menu also hides the
    /// console.
    /// </summary>
    public void SwitchPauseMenu()
    {
        if (!mainMenuOn && pauseMenuOn == true)
        {
            SwitchState(none_state);
            consoleUI.SetActive(false);
        }
        else if (!mainMenuOn && pauseMenuOn == false)
        {
            SwitchState(pauseMenu);
        }
    }

    public void CloseMenus()
    {
        foreach (GameObject menu in menuOptionsUI)
        {
            menu.SetActive(false);
        }
        // Clearing the flag means the next ConsoleOpen inside a menu shows the console.
        consoleMenuOn = false;
    }

    public void Resume()
    {
        MasterpieceSingletons.main.gameManager.ResumeGame();
        pauseMenuUI.SetActive(false);
        CloseMenus();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void QuitToMainMenu()
    {
        // Resume runs first, so the game manager's resume and the panel cleanup happen before the
        // scene load.
        Resume();
        MasterpieceSingletons.main.gameManager.PlayerLookToggle(false, true, true);
        MasterpieceSingletons.main.gameManager.LoadScene("MainMenu");

    }

    /// <summary>
    /// The console toggles only while the pause or main menu is on; otherwise the input just hides
    /// it.
    /// </summary>
    public void ConsoleOpen()
    {
        if (pauseMenuOn || mainMenuOn)
        {
            if (consoleMenuOn == false)
            {
                consoleUI.SetActive(true);
                consoleMenuOn = true;
            }
            else
            {
                consoleUI.SetActive(false);
                consoleMenuOn = false;
            }
        }
        else
        {
            consoleUI.SetActive(false);
        }
    }



    public void RefreshBinds(PlayerControlls c)
    {
        // MapBoardSystem binds Pause too, so given the same controls, one press both toggles this
        // menu and closes the map board.
        c.UI.Pause.started += x => SwitchPauseMenu();
        c.UI.Console.started += x => ConsoleOpen();
    }
}
