/*
 * Interaction passes on to the IInteractable found on the referenced component's GameObject; if
 * none is found, nothing happens.
 */
using UnityEngine;

public class Interactable_parent : MonoBehaviour,IInteractable
{
    [SerializeField] private MonoBehaviour parent;

    public void Interact()
    {
        parent.GetComponent<IInteractable>()?.Interact();
    }

    public bool Interactable()
    {
        return true;
    }
}
