/*
 * Runs a sliding-block picture puzzle. Interacting switches the player into puzzle mode: movement
 * and look are turned off, the camera holder faces the puzzle, and a fresh PlayerControlls set
 * routes move input to NavigateSelection, jump to arming a block move, and pause or hold to
 * leaving. Move input either shifts the highlight to a neighbouring piece found by raycast or,
 * once armed, slides the selected piece a quarter unit. When every piece reports Placed, the
 * puzzle exits and reports the missing piece; FinalizePuzzle then accepts it, and that state is
 * saved by id.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class PicPuzzle : MonoBehaviour, IInteractable, IDataPersistance
{
    [SerializeField] private GameObject interactObject;

    [SerializeField] private PicPuzzlePiece currentlySelected;
    [SerializeField] private PicPuzzlePiece[] allPieces;

    [SerializeField] private Transform playerPosObj;

    private bool isActive;
    private bool movingBlock;
    private bool isMoving;
    private GameObject player; 
    private GameObject camholder;
    private PlayerControlls controlls;

    private bool blocksOnPosition;
    private bool finalized;

    //load and save
    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void NavigateSelection(Vector2 inputAxis, Vector3 correctedAxis, bool correctAxis = false) 
    {
        if (correctAxis)
        {
            // Stick input (x, y) becomes a direction in the Y-Z plane, e.g. right (1, 0) gives (0,
            // 0, -1) and up gives (0, 1, 0); a diagonal normalizes to components near 0.707 and is
            // rejected below.
            correctedAxis = new Vector3(0, inputAxis.y, -inputAxis.x).normalized;
            Debug.Log($"{correctedAxis}: input");
        }

        if (FaultyVectors(correctedAxis) || isMoving)
        {
            return;
        }

        if (movingBlock) 
        {
            MoveSelected(correctedAxis);
            return;
        }

        RaycastHit rayHit = new RaycastHit();
        // Only a piece within one unit along that direction can take the selection; hitting
        // anything else leaves it unchanged.
        if (Physics.Raycast(currentlySelected.transform.position, correctedAxis, out rayHit, 1f))
        {
            PicPuzzlePiece picPPiece = rayHit.transform.GetComponent<PicPuzzlePiece>();
            if (picPPiece != null)
            {
                currentlySelected.Select(false);
                currentlySelected = picPPiece;
                picPPiece.Select(true);
            }
        }
    }

    private void MoveSelected(Vector3 inputAxis) 
    {
        // The armed flag is cleared first, so each jump allows one move attempt.
        movingBlock = false;

        // A collider within 0.2 units blocks the slide; the input then moves the selection that
        // way instead.
        if (Physics.Raycast(currentlySelected.transform.position, inputAxis, 0.2f))
        {
            NavigateSelection(Vector2.zero, inputAxis, false);
            return;
        }

        MasterpieceSingletons.main.audioManager.Play3D("tehla", transform.position);

        StartCoroutine(MoveBlock(inputAxis));
    }

    private IEnumerator MoveBlock(Vector3 inputAxis) 
    {
        isMoving = true;

        float progress = 0.4f;
        // Only the local Y and Z change, each by a quarter of the direction's component.
        Vector3 finalPosition = new Vector3(currentlySelected.transform.localPosition.x, currentlySelected.transform.localPosition.y + inputAxis.y * 0.25f, currentlySelected.transform.localPosition.z + inputAxis.z * 0.25f);
        Debug.Log(currentlySelected.transform.localPosition + " s/f  " + finalPosition + " input:" + inputAxis);

        // progress starts at 0.4 and is used as the lerp factor, so each frame first closes 40% of
        // the gap and less later; the position snaps to the target once progress falls below zero.
        while (progress >= 0) 
        {
            currentlySelected.transform.localPosition = Vector3.Lerp(currentlySelected.transform.localPosition, finalPosition, progress);
            progress -= Time.deltaTime;
            if (progress < 0) 
            {
                currentlySelected.transform.localPosition = finalPosition;
            }
            yield return null;
        }
        if (AllBlocksPlaced())
        {
            CompletizePuzzle();
        }
        // isMoving is cleared only after the completion check, so input stays ignored during the
        // whole slide.
        isMoving = false;
    }

    private bool FaultyVectors(Vector3 v3)
    {
        if (v3 == Vector3.zero)
        {
            return true;
        }
        // Accepts only components of exactly 0, 1 or -1, and the next check allows just one
        // non-zero, leaving the four directions along Y or Z.
        if (v3.y != 0 && v3.y != -1 && v3.y != 1 || v3.z != 0 && v3.z != -1 && v3.z != 1) 
        {
            return true;
        }
        if (v3.y != 0 && v3.z != 0)
        {
            return true;
        }
        return false;
    }

    private bool AllBlocksPlaced() 
    {
        foreach (PicPuzzlePiece box in allPieces)
        {
            if (!box.Placed())
            {
                return false;
            }
        }
        // An empty piece list counts as not placed.
        return allPieces.Length > 0;
    }

    private void CompletizePuzzle() 
    {
        blocksOnPosition = true;
        // Activate toggles isActive, so here it leaves the puzzle mode that was entered through
        // Interact.
        CompletedWithoutPiece();
        Activate();
    }

    private void CompletedWithoutPiece()
    {
        MasterpieceSingletons.main.gameManager.BriefNotification("The piece is still missing", 4f);
    }

    /// <summary>Returns whether the puzzle took the piece: only once all blocks are in place.</summary>
    public bool FinalizePuzzle()
    {
        if (!blocksOnPosition)
        {
            return false;
        }

        finalized = true;
        return true;
    }

    //for interaction
    public void Interact()
    {
        // Once the blocks are in place but the piece is not, interacting only repeats the message
        // instead of entering.
        if (AllBlocksPlaced() && !finalized) 
        {
            CompletedWithoutPiece();
            return; 
        }
        Activate();
    }

    public bool Interactable()
    {
        return !isActive;
    }

    private void Activate() 
    {
        isActive = !isActive;
        SetInputs(isActive);
        MasterpieceSingletons.main.gameManager.PlayerLookToggle(!isActive, true);
        interactObject.SetActive(!isActive);
        currentlySelected.Select(isActive);

        // The player is moved to playerPosObj both on entering and on leaving puzzle mode.
        player.transform.position = playerPosObj.position;
        MasterpieceSingletons.main.gameManager.PlayerMovementToggle(!isActive);
    }

    private IEnumerator MovePlayer() 
    {
        float progress = 0.4f;

        player = MasterpieceSingletons.main.playerManager.player;
        camholder = MasterpieceSingletons.main.playerManager.cameraHolder;

        Vector3 startPos = MasterpieceSingletons.main.playerManager.player.transform.position;
        Vector3 finalPosition = playerPosObj.position;

        while (progress >= 0)
        {
            player.transform.position = Vector3.Lerp(startPos, finalPosition, progress);
            progress -= Time.deltaTime;

            yield return null;
        }
    }

    private void Start()
    {
        player = MasterpieceSingletons.main.playerManager.player;
        camholder = MasterpieceSingletons.main.playerManager.cameraHolder;
    }

    private void Update()
    {
        if (isActive) 
        {
            camholder.transform.LookAt(gameObject.transform);
        }
    }

    private void SetInputs(bool on)
    {
        if (on)
        {
            // A new control set is built on each entry and disposed on exit, so handlers from an
            // earlier session do not fire.
            controlls = new PlayerControlls();
            controlls.Enable();
            controlls.Player.Move.performed += x => NavigateSelection(x.ReadValue<Vector2>(), Vector3.zero, true);
            controlls.Player.Jump.performed += x => movingBlock = true;
            controlls.UI.Pause.performed += x => Activate();
            controlls.Player.HoldObject.performed += x => Activate();
        }
        else
        {
            // Each of these lambdas is a new delegate, so the -= lines detach nothing; the
            // handlers stop only through Disable below, and the set is then disposed.
            controlls.Player.Move.performed -= x => NavigateSelection(x.ReadValue<Vector2>(), Vector3.zero, true);
            controlls.Player.Jump.performed -= x => movingBlock = true;
            controlls.UI.Pause.performed -= x => Activate();
            controlls.Player.HoldObject.performed -= x => Activate();

            controlls.Disable();
            controlls.Dispose();
        }
    }

    public void LoadData(GameData data)
    {
        finalized = data.puzzles.Contains(id);
    }
    public void SaveData(GameData data)
    {
        if (finalized) 
        {
            data.puzzles.Add(id);
        }
    }
}
