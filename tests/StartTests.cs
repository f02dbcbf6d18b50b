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
        Assert.Single(Object.FindObjectsOfType<MasterpieceSingletons>());
    }
}
