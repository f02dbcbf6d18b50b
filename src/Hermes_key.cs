/*
 * Acts as a key pickup: interacting unlocks the assigned door if there is one, plays a particle
 * and a sound, adds the item to the inventory, then hides itself.
 */
using UnityEngine;

public class Hermes_key : MonoBehaviour, IInteractable
{
    [SerializeField] GameObject door;
    [SerializeField] TheItem theItem;

    public void Interact()
    {
        if (door != null) door.GetComponent<Door>().locked = false;

        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("coin_take", transform.position, default, false);

        MasterpieceSingletons.main.audioManager.Play("hermes_key_pickup");
        
        MasterpieceSingletons.main.inventory.Add(theItem);

        gameObject.SetActive(false);
    }

    public bool Interactable()
    {
        return true;
    }
}
