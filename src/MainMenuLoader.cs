/*
 * One frame after starting, sets the persistence manager's main-menu-on-load flag to true and
 * loads the "Forest" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuLoader : MonoBehaviour
{

    IEnumerator Start()
    {

        yield return null;

        MasterpieceSingletons.main.dataPersistanceManager.SetMainMenuOnLoad(true);
        MasterpieceSingletons.main.gameManager.LoadScene("Forest", false);

    }
}
