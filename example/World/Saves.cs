using UnityEngine;

public static partial class Game
{
    /// <summary>A way out of each player scene: the Forest leads to Hades, the others back to the Forest.</summary>
    static partial void SavesWorld(string scene)
    {
        ExitTrigger(scene == "Forest" ? 2 : 3, new Vector3(0, 1, -20));
    }

    /// <summary>A trigger that changes the map, which saves the leaving scene and restores it in the next.</summary>
    public static ExitLevelTrigger ExitTrigger(int nextLevelIndex, Vector3 position)
    {
        GameObject exit = Obj("ExitLevelTrigger", null, position);
        exit.layer = 2;
        Box(exit, new Vector3(4, 2, 1), true);
        return Add<ExitLevelTrigger>(exit, "nextLevelIndex", nextLevelIndex);
    }
}
