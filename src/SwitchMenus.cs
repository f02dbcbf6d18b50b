/*
 * Defines the states MenuStateMachine switches between, and each EnterState gets the machine and
 * both root menu objects. The main-menu state only shows the main menu. The pause state sets
 * pauseMenuOn, pauses the game and shows the pause menu. The none state clears the flag, resumes
 * through the machine and closes its panels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class MenuState
{
    public abstract void EnterState(MenuStateMachine menuStateMachine, GameObject pauseMenuUI, GameObject mainMenuUI);
}

public class MainMenu_state : MenuState
{
    public override void EnterState(MenuStateMachine menuStateMachine, GameObject pauseMenuUI, GameObject mainMenuUI)
    {
        mainMenuUI.SetActive(true);
    }
}

public class PauseMenu_state : MenuState
{
    public override void EnterState(MenuStateMachine menuStateMachine, GameObject pauseMenuUI, GameObject mainMenuUI)
    {
        menuStateMachine.pauseMenuOn = true;

        MasterpieceSingletons.main.gameManager.PauseGame();

        pauseMenuUI.SetActive(true);
    }
}

public class None_state : MenuState
{
    public override void EnterState(MenuStateMachine menuStateMachine, GameObject pauseMenuUI, GameObject mainMenuUI)
    {
        menuStateMachine.pauseMenuOn = false;
        menuStateMachine.Resume();

        menuStateMachine.CloseMenus();
    }
}
