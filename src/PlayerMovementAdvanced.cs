/*
 * Drives a Rigidbody-based first-person player: Update checks ground contact, caps speed, picks
 * the movement state, plays footsteps and sets drag, while FixedUpdate turns the stored move input
 * into forces. Input callbacks wired in RefreshBinds only store moveInput or call Jump, so the
 * actual movement happens in the update loops. Jump, ResetJump, OnSlope and the slope branches
 * share the readyToJump, exitingSlope and jumpDepleted flags. OnSlope must run before
 * GetSlopeMoveDirection because it fills slopeHit. Setting hitJumpPad halts both loops, and Noclip
 * switches to kinematic movement without collisions.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovementAdvanced : MonoBehaviour, IDataPersistance, IInputBinds
{
    public bool updatePlayerPos = true;

    [Header("Movement")]
    private float moveSpeed;
    public float walkSpeed;
    public float sprintSpeed;

    public float groundDrag;


    [Header("Jumping")]
    public float jumpForce;
    public float jumpCooldown;
    public float airMultiplier;

    bool readyToJump;
    /// <summary>
    /// Set by a climb jump and cleared by the next Jump call made while grounded, so only one climb
    /// jump is possible per time in the air.
    /// </summary>
    bool jumpDepleted;

    /// <summary>
    /// While true, Update and FixedUpdate return at once, so no ground check, speed cap, drag
    /// change or input force applies.
    /// </summary>
    public bool hitJumpPad;


    [Header("Crouching")]
    public float crouchSpeed;
    public float crouchYScale;
    private float startYScale;

    [Header("Keybinds")]

    [Header("Ground Check")]
    [SerializeField]
    Transform groundCheck;
    public float playerHeight;
    public LayerMask whatIsGround;
    public bool grounded;
    public bool submerged;

    [Header("Slope Handling")]
    public float maxSlopeAngle;
    RaycastHit slopeHit;
    /// <summary>
    /// True from a jump until ResetJump, so the slope force and slope speed cap don't act on the
    /// player during takeoff.
    /// </summary>
    bool exitingSlope;

    public Transform orientation;

    public GameObject mainCamera;
    Vector3 moveDirection;

    Rigidbody rb;

    PlayerControlls controlls;
    PlayerInput playerInput;

    InputAction moveAction;
    Vector2 moveInput;

    bool footstepsPlayed;

    float airTime;
    bool fallPlayed;

    Animator anim;

    public MovementState state;

    bool noclip;

    Transform noclipPoint;

    public enum MovementState
    {
        walking,
        air
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;

        anim = MasterpieceSingletons.main.playerManager.cameraHolderElements.headBobAnimator;
        mainCamera = MasterpieceSingletons.main.playerManager.cameraHolder;


        readyToJump = true;

        noclipPoint = MasterpieceSingletons.main.playerManager.noclipPoint;

        startYScale = transform.localScale.y;
    }

    private void Update()
    {
        if (hitJumpPad) { return; }

        // Sphere of radius 0.3 at groundCheck, tested against the ground layers only.
        grounded = Physics.CheckSphere(groundCheck.position, 0.3f, whatIsGround);

        if (noclip)
        {
            NoclipMovement();
        }
        else
        {
            SpeedControl();
            StateHandler();
            Footsteps();
        }


        //handle drag
        if (!submerged)
        {
            // Drag and air timing only update when not submerged; otherwise drag stays at whatever
            // was last set.
            if (grounded)
            {
                rb.drag = groundDrag;
                // airTime counts seconds of the last time airborne, restarting at each landing.
                // A landing after more than 1 second plays the fall sound once.
                if (airTime > 1 && !fallPlayed)
                {
                    MasterpieceSingletons.main.audioManager.Play("fall");
                    fallPlayed = true;
                }
                airTime = 0;
            }
            else
            {
                rb.drag = 0;
                airTime += Time.deltaTime;
                fallPlayed = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (hitJumpPad) { return; }

        MovePlayer();
    }

    private void StateHandler()
    {
        //mode - grounded
        if (grounded)
        {
            state = MovementState.walking;
            moveSpeed = walkSpeed;
        }

        //mode - air
        else
        {
            state = MovementState.air;
        }
    }

    /// <summary>
    /// Runs each physics step; at the end gravity is switched off while on a slope, so a player
    /// standing on it doesn't slide down.
    /// </summary>
    private void MovePlayer()
    {
        //calculate movement direction
        moveDirection = orientation.forward * moveInput.y + orientation.right * moveInput.x;

        //on slope
        if (OnSlope() && !exitingSlope)
        {
            // Force follows the slope surface at twice the flat-ground multiplier, and while
            // rising an extra downward push keeps the player pressed against the slope.
            rb.AddForce(GetSlopeMoveDirection() * moveSpeed * 20f, ForceMode.Force);

            if (rb.velocity.y > 0)
                rb.AddForce(Vector3.down * 80f, ForceMode.Force);
        }
        //on ground
        else if (grounded)
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f, ForceMode.Force);
        //in air
        else if (!grounded)
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f * airMultiplier, ForceMode.Force);

        //turn off gravity while on slope
        rb.useGravity = !OnSlope();
    }

    private void SpeedControl()
    {
        //limiting speed on slope
        if (OnSlope() && !exitingSlope)
        {
            // On a slope the whole velocity is capped, vertical part included, since movement
            // there runs along the incline.
            if (rb.velocity.magnitude > moveSpeed)
                rb.velocity = rb.velocity.normalized * moveSpeed;
        }
        //limiting speed on ground or in air
        else
        {
            // Only horizontal speed is capped so jumping and falling are untouched; with moveSpeed
            // 7 and flat velocity (6, 0, 8), magnitude 10, it becomes (4.2, y, 5.6).
            Vector3 flatVel = new Vector3(rb.velocity.x, 0f, rb.velocity.z);

            //limit velocity if needed
            if (flatVel.magnitude > moveSpeed)
            {
                Vector3 limitedVel = flatVel.normalized * moveSpeed;
                rb.velocity = new Vector3(limitedVel.x, rb.velocity.y, limitedVel.z);
            }
        }
    }

    /// <summary>
    /// A normal jump needs ground contact; a climb jump also works in the air at 0.8 of jumpForce
    /// and then blocks further jumps until grounded.
    /// </summary>
    public void Jump(bool climbJump)
    {
        //check for depleted jump
        if (grounded)
        {
            jumpDepleted = false;
        }

        //cant jump
        if (!readyToJump || jumpDepleted || hitJumpPad) { return; }

        //can only climb jump if not grounded
        else if (!grounded && !climbJump) { return; }

        // readyToJump blocks repeat jumps and exitingSlope suspends slope handling until ResetJump
        // runs after jumpCooldown seconds.
        readyToJump = false;
        exitingSlope = true;

        //reset y
        rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        // Zeroing vertical velocity first gives the same jump height whether the player was rising
        // or falling.
        rb.drag = groundDrag;

        if (climbJump)
        {
            rb.AddForce(transform.up * jumpForce * 0.8f, ForceMode.Impulse);

            MasterpieceSingletons.main.audioManager.PlayVariants("jump", 0.7f);
            jumpDepleted = true;
        }
        else
        {
            rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
            MasterpieceSingletons.main.audioManager.Play("jump");
        }

        // Invoke calls ResetJump after jumpCooldown seconds, reopening jumps and slope handling.
        Invoke(nameof(ResetJump), jumpCooldown);
    }
    private void ResetJump()
    {
        readyToJump = true;

        exitingSlope = false;
    }

    private bool OnSlope()
    {
        // Reaches just past the feet (half the player's height and 0.3), on the ground layers only.
        if (Physics.Raycast(transform.position, Vector3.down, out slopeHit, playerHeight * 0.5f + 0.3f, whatIsGround))
        {
            if (grounded)
            {
                float angle = Vector3.Angle(Vector3.up, slopeHit.normal);

                // With maxSlopeAngle 40, a surface tilted 25 degrees counts as a slope, flat
                // ground (0) does not, and 45 does not.
                return angle < maxSlopeAngle && angle != 0;
            }


        }

        return false;
    }

    private Vector3 GetSlopeMoveDirection()
    {
        return Vector3.ProjectOnPlane(moveDirection, slopeHit.normal).normalized;
    }

    private void Footsteps()
    {
        // Footstep audio starts once when grounded movement exceeds 1 unit per second and the game
        // isn't paused; the footstepsPlayed flag stops it restarting every frame.
        if (rb.velocity.magnitude > 1 && grounded && !MasterpieceSingletons.main.gameManager.gamePaused)
        {
            anim.SetBool("HeadBob", true);
            if (!footstepsPlayed)
            {
                MasterpieceSingletons.main.audioManager.Play("footsteps");
            }

            footstepsPlayed = true;
        }
        else
        {
            anim.SetBool("HeadBob", false);
            // Stop is sent every frame the player isn't walking, not just once on stopping.
            MasterpieceSingletons.main.audioManager.Stop("footsteps");

            footstepsPlayed = false;
        }
    }

    public void StopActions()
    {
        anim.SetBool("HeadBob", false);
        MasterpieceSingletons.main.audioManager.Stop("footsteps");
    }

    private void NoclipMovement()
    {
        // The offset to noclipPoint isn't normalized, so forward noclip speed grows with that
        // distance; Translate works in local space by default.
        Vector3 point = noclipPoint.transform.position - this.transform.position;

        this.transform.Translate(point * moveInput.y * Time.deltaTime * moveSpeed * 3);
        this.transform.Translate(orientation.right * moveInput.x * Time.deltaTime * moveSpeed * 3);
    }

    public void Noclip()
    {
        // Each call toggles noclip, turning the collider off and the body kinematic together, and
        // back again.
        noclip = !noclip;

        GetComponent<Collider>().enabled = !noclip;
        rb.isKinematic = noclip;
    }

    public void FreezePlayer(bool on)
    {
        rb.isKinematic = on;
        rb.useGravity = !on;
    }

    public void LoadData(GameData data)
    {
        updatePlayerPos = data.updatePlayerPos;

        // When the saved flag is false the position isn't restored, and the flag goes back to true
        // so the next save stores the position again.
        if (!data.updatePlayerPos) { updatePlayerPos = true; return; }
        MasterpieceSingletons.main.playerManager.player.transform.localPosition = data.playerPosition;
    }

    public void SaveData(GameData data)
    {
        data.updatePlayerPos = updatePlayerPos;

        data.playerPosition = MasterpieceSingletons.main.playerManager.player.transform.localPosition;
    }

    public void RefreshBinds(PlayerControlls c)
    {
        // Move stores the latest stick or key vector and resets it to zero on release; Jump fires
        // a normal, non-climb jump.
        c.Player.Move.performed += x => moveInput = x.ReadValue<Vector2>();
        c.Player.Move.canceled += x => moveInput = Vector2.zero;

        c.Player.Jump.started += x => Jump(false);

        controlls = c;
    }

    public void EnableJump(bool enable)
    {
        // Sets the same flag the jump cooldown uses, so a pending ResetJump can set it back to
        // true.
        readyToJump = enable;
    }
}
