using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world and data folder, launched as the example launches the game.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected void Launch() => Game.Launch(Data);

    /// <summary>Launches and starts a new game from the main menu, as a player would.</summary>
    protected void NewGame()
    {
        Launch();
        Host.Click(Find("MainMenu/NewGame"));
        Host.RunFrames(5);
    }

    protected static UnityEngine.GameObject Find(string path) => Commands.Find(path);

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
