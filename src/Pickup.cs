/*
 * Picked up when the player enters its trigger: a weapon pickup grants weaponIndex to the
 * viewmodel, then a sound plays and the object is destroyed.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    [SerializeField] private bool weaponPickup;
    [SerializeField] private int weaponIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
            PickUp();
        }
    }

    private void PickUp()
    {
        if (weaponPickup)
        {
            MasterpieceSingletons.main.playerManager.viewmodel.AcquireWeapon(weaponIndex);
        }

        MasterpieceSingletons.main.audioManager.Play("pickup");
        Destroy(gameObject);
    }
}
