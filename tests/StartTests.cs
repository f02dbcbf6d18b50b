/*
 * Checks that Launch ends in the Forest scene in main-menu state, with the menu shown, the player
 * object inactive, the cursor unlocked and visible, and one MasterpieceSingletons instance.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void LaunchHandsOverToForestWithTheMainMenuUp()
    {
        Launch();

        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        GameManager game = MasterpieceSingletons.main.gameManager;
        Assert.True(game.isMainMenu);
        Assert.True(MasterpieceSingletons.main.uIElements.mainMenu.activeInHierarchy);
        Assert.False(MasterpieceSingletons.main.playerManager.player.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        // Assert.Single fails on zero instances as well as on two or more, so this line checks
        // both that the singleton exists and that it is not duplicated.
        Assert.Single(Object.FindObjectsOfType<MasterpieceSingletons>());

        // The spinning logo stands by the selected button, moves to the hovered one and hides as it leaves.
        GameObject logo = MasterpieceSingletons.main.uIElements.spinningLogo;
        // The tuple checks visibility and position in one assertion: at launch the logo is active
        // at the Continue button's LogoPos.
        Assert.Equal((true, Find("MainMenu/Continue/LogoPos").transform.position), (logo.activeSelf, logo.transform.position));
        Host.PointerEnter(Find("MainMenu/NewGame"));
        Assert.Equal(Find("MainMenu/NewGame/LogoPos").transform.position, logo.transform.position);
        Host.PointerExit(Find("MainMenu/NewGame"));
        Assert.False(logo.activeSelf);
    }
}
