/*
 * Tilts the held weapon toward the latest look input, easing its local rotation each frame. The
 * input actions belong to this component and are enabled and disabled with it.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class WeaponSway : MonoBehaviour
{
    [Header("Sway Settings")]
    [SerializeField] private float smooth;
    [SerializeField] private float swayMultiplier;

    private PlayerControlls inputActions;
    private Vector2 inputLook;

    private void Awake()
    {
        inputActions = new PlayerControlls();

        // Only performed events write inputLook, so it keeps the last value read.
        inputActions.Player.Look.performed += x => inputLook = x.ReadValue<Vector2>();
    }
    private void Update()
    {
        float mouseX = inputLook.x * swayMultiplier;
        float mouseY = inputLook.y * swayMultiplier;


        Quaternion rotationX = Quaternion.AngleAxis(-mouseY, Vector3.right);
        Quaternion rotationY = Quaternion.AngleAxis(mouseX, Vector3.up);

        Quaternion targetRotation = rotationX * rotationY;

        // With smooth at 10 and 60 frames per second, the step is about 0.17, so each frame closes
        // roughly a sixth of the gap.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, smooth * Time.deltaTime);

    }

    private void OnEnable()
    {
        inputActions.Enable();
    }

    private void OnDisable()
    {
        inputActions.Disable();
    }
}
