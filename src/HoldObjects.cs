/*
 * Lets the player aim at, pick up, carry, rotate, drop and throw physics objects. When nothing is
 * held, each unpaused frame Update raycasts forward to choose the crosshair. When something is
 * held, it pulls the object toward holdParent with force. Input bindings call HoldObject to pick
 * up, interact or drop, and DropObject(true) to throw. RotateObject and StopRotate switch
 * PlayerLook off and on while look input spins the held object. heldObj and holdingObject together
 * mark a carried object. autoAligning blocks manual rotation while the optional alignment
 * coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class HoldObjects : MonoBehaviour, IInputBinds
{
    public Transform holdParent;
    GameObject heldObj;
    bool holdingObject;
    bool throwObj;
    /// <summary>
    /// Reach in units for pickup, interaction and the hand crosshair; the magic crosshair uses a
    /// separate 50-unit ray.
    /// </summary>
    public float armRange = 5;
    /// <summary>
    /// When true, a pickup starts Rotate_AutoAlign, which turns the object to its MovableObject
    /// default rotation.
    /// </summary>
    public bool rotate_autoAlign;
    /// <summary>
    /// True while the alignment coroutine runs; Update skips manual Rotation until it clears.
    /// </summary>
    bool autoAligning;

    /// <summary>
    /// Scales the pull toward holdParent, and that pull grows with distance.
    /// </summary>
    public float moveForce = 1f;
    public float throwForce = 50;
    /// <summary>
    /// Kept so DropObject can stop an alignment that is still running.
    /// </summary>
    IEnumerator autoAlign_coroutine;
    /// <summary>
    /// Rewritten by every Rotation call from the settings manager's control-scheme check.
    /// </summary>
    float multiplier = 1;
    /// <summary>
    /// Cached in Start; Rotation spins objects around this camera's up and right axes.
    /// </summary>
    Transform camTransform;

    GameObject e;
    /// <summary>
    /// Disabled while rotating, so look input turns the object instead of the view.
    /// </summary>
    [SerializeField] PlayerLook movCam;
    RaycastHit crosshairHit;
    RaycastHit hat;
    /// <summary>
    /// Latest look input, written by the Look binding and read only by Rotation.
    /// </summary>
    Vector2 rotateInput;
    bool rotating;
    [SerializeField] private float sensX, sensY;
    float mouseX;
    float mouseY;
    float yRotation;
    float xRotation;
    void Start()
    {
        camTransform = MasterpieceSingletons.main.playerManager.mainCamera.transform;
    }

    // Update is called once per frame
    void Update()
    {
        #region RaycastInteract
        // While paused, the crosshair is not updated and there is no carrying or manual rotation.
        if(MasterpieceSingletons.main.gameManager.gamePaused) return;

        if(heldObj == null) //NON-HELD OBJECTS
        {
            // Within armRange, an interactable shows the hand only if Interactable() returns true;
            // otherwise a holdable shows it. A hit that is neither leaves the crosshair as an
            // earlier frame set it, and so does a refusing interactable.
            if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out crosshairHit, armRange))
            {
                IHoldable holdable = crosshairHit.collider.gameObject.GetComponent<IHoldable>();
                IInteractable interactable = crosshairHit.collider.gameObject.GetComponent<IInteractable>();
                if(interactable != null)
                {
                    if(interactable.Interactable())
                    {
                        MasterpieceSingletons.main.uIElements.ChangeCrosshairImage(UIElements.crosshair_type.CROSSHAIR_HAND);
                        MasterpieceSingletons.main.uIElements.crosshair.enabled = true;
                    }
                }
                else if(holdable != null)
                {
                    MasterpieceSingletons.main.uIElements.ChangeCrosshairImage(UIElements.crosshair_type.CROSSHAIR_HAND);
                    MasterpieceSingletons.main.uIElements.crosshair.enabled = true;
                }
            }
            else if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out crosshairHit, 50))
            {
                IMagical magical = crosshairHit.collider.gameObject.GetComponent<IMagical>();
                if(magical != null)
                {
                    MasterpieceSingletons.main.uIElements.ChangeCrosshairImage(UIElements.crosshair_type.CROSSHAIR_MAGIC);
                    MasterpieceSingletons.main.uIElements.crosshair.enabled = true;
                    magical.MagicHint();
                }
                else
                {
                    MasterpieceSingletons.main.uIElements.crosshair.enabled = false;
                }
            }
            else
            {
                MasterpieceSingletons.main.uIElements.crosshair.enabled = false;
            }
        }

        // While carrying, the pull is applied every frame and the crosshair stays hidden.
        if(heldObj != null && holdingObject)
        {
            MoveObject();
            MasterpieceSingletons.main.uIElements.crosshair.enabled = false;
        }
        #endregion raycastinteract

        if(rotating && !autoAligning)
        {
            Rotation();
        }
        
    }
    /// <summary>
    /// A press while holding drops the object without a throw. Otherwise, an IHoldable that allows
    /// pickup is taken. One that refuses is interacted with only if it is also an interactable
    /// whose Interactable() is true. An interactable that is not holdable gets Interact without
    /// that check.
    /// </summary>
    void HoldObject()
    {
        if (heldObj != null) //if player holds something... 
        {
            DropObject(false);
            return;
        }

        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out RaycastHit hit, armRange))
        {
            IHoldable holdable = hit.collider.gameObject.GetComponent<IHoldable>();
            IInteractable interactable = hit.collider.gameObject.GetComponent<IInteractable>();
            if(holdable != null)
            {
                if(holdable.isHoldable())
                {
                    // hit.transform is the attached Rigidbody's transform when there is one, so a
                    // child collider picks up its parent body. The IHoldable lookup above used the
                    // collider's own object.
                    PickupObject(hit.transform.gameObject);
                    // Only an object with a Rigidbody is taken.
                    holdingObject = heldObj != null;
                }
                else if(!holdable.isHoldable() && interactable != null && interactable.Interactable())
                {
                    interactable.Interact();
                }
            }
            else if(interactable != null)
            {
                interactable.Interact();               
            }
        }
    }
    /// <summary>
    /// The force equals the offset times moveForce. For example, an object 1.5 units away with
    /// moveForce 1 gets a force of magnitude 1.5 toward holdParent. Within 0.1 units no force is
    /// added.
    /// </summary>
    void MoveObject()
    {
        if (Vector3.Distance(heldObj.transform.position, holdParent.position) > 0.1f) //move obj to vector below
        {
            Vector3 moveDirection = (holdParent.position - heldObj.transform.position);
            heldObj.GetComponent<Rigidbody>().AddForce(moveDirection * moveForce);

            // The distance is measured before this frame's force takes effect, so an object more
            // than 2 units from holdParent is released at once.
            if(Vector3.Distance(heldObj.transform.position, holdParent.position) > 2)
            {
                DropObject(false);
            }
        }
    }
    /// <summary>
    /// Objects without a Rigidbody are ignored and heldObj stays null, which leaves holdingObject
    /// false in HoldObject.
    /// </summary>
    void PickupObject(GameObject pickObj)
    {
        if (pickObj.GetComponent<Rigidbody>()) //if object can be held...
        {
            Rigidbody objRig = pickObj.GetComponent<Rigidbody>();
            // Frozen rotation, no gravity and drag 10 damp the distance-based pull, so the object
            // settles near holdParent.
            objRig.constraints = RigidbodyConstraints.FreezeRotation;
            objRig.useGravity = false;
            objRig.drag = 10;

            // Parenting carries the object along as holdParent moves, and the force corrects what
            // is left.
            objRig.transform.parent = holdParent;
            heldObj = pickObj;

            if(rotate_autoAlign)
            {
                autoAlign_coroutine = Rotate_AutoAlign(pickObj,objRig, pickObj.GetComponent<MovableObject>());
                StartCoroutine(autoAlign_coroutine);
            }
        }
    }
    /// <summary>
    /// Releases only when both heldObj and holdingObject are set. A throw adds an impulse of
    /// throwForce along holdParent.forward and plays throw_obj1, 2 or 3, since the integer Range
    /// excludes 4. StopRotate runs in every case, so even a throw press with nothing held
    /// re-enables PlayerLook.
    /// </summary>
    void DropObject(bool throwObject)
    {
        if(heldObj != null && holdingObject) //Checks if it's a movable object and holding object.
        {
            
            if(autoAlign_coroutine != null)
            StopCoroutine(autoAlign_coroutine);
            // A stopped alignment no longer blocks manual rotation.
            autoAligning = false;

            throwObj = throwObject;
            
            Rigidbody heldRig = heldObj.GetComponent<Rigidbody>();
            heldRig.useGravity = true;
            heldRig.drag = 0;
            if(throwObj)
            {
                heldRig.AddForce(holdParent.forward * throwForce, ForceMode.Impulse);
                MasterpieceSingletons.main.audioManager.Play("throw_obj" + Random.Range(1,4).ToString());
                throwObj = false;
            }
            // Constraints are cleared and heldObj is nulled before StopRotate below runs.
            // StopRotate refreezes rotation only on a non-null heldObj, so the dropped body stays
            // free to tumble.
            heldRig.constraints = RigidbodyConstraints.None;
            
            heldObj.transform.parent = null;
            heldObj = null;
            holdingObject = false;
        }
        StopRotate();
    }

    /// <summary>
    /// Ends at once for objects without MovableObject. Otherwise it frees rotation and lerps from
    /// the pickup rotation to the default rotation. progress grows by 2 per second, so this takes
    /// about half a second. Rotation is then frozen again.
    /// </summary>
    IEnumerator Rotate_AutoAlign(GameObject go, Rigidbody rb, MovableObject mov)
    {
        if(mov == null)
        {
            yield break;
        }
        rb.constraints = RigidbodyConstraints.None;
        Vector3 def_rot = mov.GetDefault_Rotation();
        Vector3 current_rot = go.transform.eulerAngles;
        float progress = 0;
        while(progress <= 1)
        {
            progress += Time.deltaTime * 2;
            
            // On the last step progress can pass 1; Quaternion.Lerp clamps t, so the object lands
            // exactly on the default rotation.
            go.transform.rotation = Quaternion.Lerp(Quaternion.Euler(current_rot), Quaternion.Euler(def_rot), progress);
            autoAligning = true;
            yield return null;
        }

        if(progress >= 1f)
        {
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            autoAligning = false;
        }
        
    }
    /// <summary>
    /// Runs only while rotating, which RotateObject sets only when heldObj exists and StopRotate
    /// clears on every drop. The angle is in degrees per second. Example: input x of 1 with sensX
    /// 50 and a multiplier of 1 turns the object 50 degrees per second about the camera's negated
    /// up axis.
    /// </summary>
    void Rotation()
    {
        multiplier = MasterpieceSingletons.main.settingsManager.CheckControllScheme(16f, 1f, 1f);

        yRotation = rotateInput.x * sensX *  multiplier;
        xRotation = rotateInput.y * sensY * multiplier;

        heldObj.transform.RotateAround(holdParent.transform.position, -camTransform.up, yRotation * Time.deltaTime);
        heldObj.transform.RotateAround(holdParent.transform.position, camTransform.right, xRotation * Time.deltaTime);
    }
    /// <summary>
    /// Rotation is unfrozen, and PlayerLook is disabled so the shared look input moves the object.
    /// </summary>
    void RotateObject()
    {
        if(heldObj != null)
        {
                movCam.enabled = false;
                Rigidbody objRig = heldObj.GetComponent<Rigidbody>();
                if(objRig != null)
                    objRig.constraints = RigidbodyConstraints.None;
                rotating = true;
        }
    }
    /// <summary>
    /// Called on every drop too, so it also works with nothing held.
    /// </summary>
    void StopRotate()
    {
        movCam.enabled = true;
        if(heldObj != null)
        {
            Rigidbody objRig = heldObj.GetComponent<Rigidbody>();
            if(objRig != null)
                objRig.constraints = RigidbodyConstraints.FreezeRotation;
        }
        rotating = false;
    }
    public bool HoldingObject()
    {
        return holdingObject;
    }
    public void RefreshBinds(PlayerControlls c)
    {
        // Also bound in PlayerLook; this input reaches the object only while movCam is disabled.
        c.Player.Look.performed += x => rotateInput = x.ReadValue<Vector2>();
        // started fires once per press, so presses alternate between pickup/interact and drop.
        c.Player.HoldObject.started += x => HoldObject();
        c.Player.ThrowObject.started += x => DropObject(true);
        c.Player.Rotate.performed += x => RotateObject();
        c.Player.Rotate.canceled += x => StopRotate();
    }
}
