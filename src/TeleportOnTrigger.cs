using UnityEngine;

public class TeleportOnTrigger : MonoBehaviour
{
    [SerializeField] private Transform[] telepositions;
    private Transform telePos;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // telepositions must not be empty; any entry can be picked, including the same one
            // again.
            telePos = telepositions[Random.Range(0, telepositions.Length)];
            MasterpieceSingletons.main.playerManager.player.transform.position = telePos.position;
            MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(telePos.rotation.x, telePos.rotation.y);
        }
    }
}
