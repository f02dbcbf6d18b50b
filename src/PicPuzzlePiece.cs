using UnityEngine;

/// <summary>
/// Sliding block or loose piece; it counts as placed while touching its goal object.
/// </summary>
public class PicPuzzlePiece : MonoBehaviour
{
    [SerializeField] private GameObject goalObject;
    [SerializeField] private GameObject lightt;

    private bool onPlace;

    [SerializeField] private bool physicalPiece;
    [SerializeField] private GameObject pieceInPuzzlebox;

    [SerializeField] private PicPuzzle picPuzzle;

    public void Select(bool select) 
    {
        lightt.SetActive(select);
    }

    public bool Placed() 
    {
        return onPlace;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == goalObject)
        {
            onPlace = true;

            // The physical piece marks the picture done once the blocks are in place: it finalizes
            // the puzzle, shows the board copy and is removed.
            if (physicalPiece && picPuzzle.FinalizePuzzle()) 
            {
                pieceInPuzzlebox.SetActive(true);
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // A physical piece stays placed even after it leaves.
        if (other.gameObject == goalObject && !physicalPiece)
        {
            onPlace = false;
        }
    }
}
