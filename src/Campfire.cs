/*
 * Interacting, which is always allowed, switches the cauldron object on and the smoke object off.
 */
using UnityEngine;

public class Campfire : MonoBehaviour, IInteractable
{
    [SerializeField] private GameObject cauldron;
    [SerializeField] private GameObject smoke;

    public void Interact()
    {
        SetCampfire();
    }

    public bool Interactable()
    {
        return true;
    }

    private void SetCampfire()
    {
        cauldron.SetActive(true);
        smoke.SetActive(false);
    }
}
