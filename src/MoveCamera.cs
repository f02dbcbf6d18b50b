/*
 * Keeps this object at cameraPosition every frame. It sends horizontal move input to the animator
 * as Horizontal for sideways sway. Once the sway cooldown has drained, zero horizontal input fires
 * the "none" trigger.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MoveCamera : MonoBehaviour, IInputBinds
{
    [SerializeField] private Transform cameraPosition;
    [Header("Camera Animation")]
    [SerializeField] private Animator anim;
    [SerializeField] private Rigidbody playerRb;
    [SerializeField] private PlayerMovementAdvanced playerMovement;

    Vector2 moveInput;
    float swayCooldown;

    void Update()
    {
        transform.position = cameraPosition.position;

        if(moveInput.x != 0)
        {
            // The cooldown drains only while strafing. Starting from 0, one strafing frame is
            // enough; after each reset to 0.1, about 0.1 s of strafing is needed before release
            // fires "none" again.
            swayCooldown -= Time.deltaTime * 1;
        }
        anim.SetFloat("Horizontal", moveInput.x);

        if(swayCooldown < 0 && moveInput.x == 0)
        {
            anim.SetTrigger("none");
            swayCooldown = 0.1f;
        }
    }

    public void RefreshBinds(PlayerControlls c)
    {
        c.Player.Move.performed += x => moveInput = x.ReadValue<Vector2>();
    }
}
