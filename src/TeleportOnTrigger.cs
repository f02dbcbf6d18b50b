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
            // RotateCamera takes degrees; the pitch is read from -180 to 180, as the look clamps it.
            MasterpieceSingletons.main.playerManager.playerLook.RotateCamera(Mathf.DeltaAngle(0, telePos.eulerAngles.x), telePos.eulerAngles.y);
        }
    }
}
