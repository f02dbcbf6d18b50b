/*
 * Starts the inherited sequence on interaction only while oneTime holds; the first use clears it,
 * so Interactable then reports false.
 */
using UnityEngine;

public class Sequence_Interact : Sequence, IInteractable
{
    [SerializeField] bool oneTime = true;


    public void Interact()
    {
        if (oneTime == true)
        {
            LoadSequences();
            oneTime = false;
        }
    }

    public bool Interactable()
    {
        if (oneTime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
