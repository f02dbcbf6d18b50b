/*
 * Stores a build index from SetStartLevel and loads that scene on LevelStart; if the index was
 * never set, it loads index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewGameMenu : MonoBehaviour
{

    int levelToStart;
    public void SetStartLevel(int levelIndexx)
    {
        levelToStart = levelIndexx;
    }
    public void LevelStart()
    {

        SceneManager.LoadScene(levelToStart);

    }
}
