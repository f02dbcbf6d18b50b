/*
 * Launches whatever enters its trigger along its own up axis. The player is launched through a
 * short coroutine that flags the movement code around the impulse, while any other Rigidbody gets
 * the impulse at once. Each launch plays one of three sounds and a particle burst.
 */
using System.Collections;
using UnityEngine;

public class JumpingFloor : MonoBehaviour
{
    [SerializeField] private ParticleSystem jump_part;
    [SerializeField] private Transform dir_obj;
    [SerializeField] private float jumpPadForce = 36f;

    private Vector3 dir;
    private Rigidbody playerRb;

    private void Start()
    {
        dir = (dir_obj.transform.position - transform.position).normalized;
        playerRb = MasterpieceSingletons.main.playerManager.player.GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The player may not have been found in Start, so the body is looked up again here.
            if (playerRb == null)
            {
                playerRb = MasterpieceSingletons.main.playerManager.player.GetComponent<Rigidbody>();
            }

            StartCoroutine(JumpPlayer());
            Show();
        }
        else
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.AddForce(gameObject.transform.up * jumpPadForce, ForceMode.Impulse);
                Show();
            }
        }
    }

    private IEnumerator JumpPlayer()
    {
        // hitJumpPad stays set from a frame before the impulse until the next physics step after
        // it.
        MasterpieceSingletons.main.playerManager.playerMovement.hitJumpPad = true;
        yield return null;
        playerRb.AddForce(gameObject.transform.up * jumpPadForce, ForceMode.Impulse);
        yield return new WaitForFixedUpdate();
        MasterpieceSingletons.main.playerManager.playerMovement.hitJumpPad = false;
    }

    private void Show()
    {
        // The upper bound is exclusive, so index is 1, 2 or 3.
        int index = Random.Range(1, 4);
        MasterpieceSingletons.main.audioManager.Play3D("flower_jump" + index.ToString(), transform.position);
        jump_part.Play();
    }
}
