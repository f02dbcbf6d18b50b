/*
 * When a collider tagged Player enters, the player's health is changed through the game manager by
 * a random float between the two serialized bounds, both ends included.
 */
using UnityEngine;

public class DamagePlayerTrigger : MonoBehaviour
{
    [SerializeField] private float minchangeHealth;
    [SerializeField] private float maxchangeHealth;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.gameManager.PlayerHealthChange(Random.Range(minchangeHealth, maxchangeHealth));
        }
    }
}
