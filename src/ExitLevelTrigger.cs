/*
 * When the player enters, the game manager is asked to load the scene with the serialized build
 * index, with false as the second argument.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitLevelTrigger : MonoBehaviour
{

    [SerializeField] private int nextLevelIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.gameManager.LoadScene(nextLevelIndex,false);
        }
    }
}
