/*
 * While the player stays in the trigger, their jump force is held at zero; on exit, the value
 * saved here is restored.
 */
using UnityEngine;

public class NoJumpArea : MonoBehaviour
{
    /// <summary>
    /// The last nonzero jump force seen; it starts at 0, so an exit with nothing saved sets the
    /// jump force to 0.
    /// </summary>
    private float playerJumpForce;

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMovementAdvanced player = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerMovementAdvanced>();
            if (player != null)
            {
                // Saving only nonzero values keeps the original force across repeated stay calls;
                // without this check, the second call would save the 0 written by the first.
                if (player.jumpForce != 0)
                {
                    playerJumpForce = player.jumpForce;
                }
                player.jumpForce = 0;
            }

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMovementAdvanced player = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerMovementAdvanced>();
            if (player != null)
            {
                player.jumpForce = playerJumpForce;
            }
        }
    }
}
