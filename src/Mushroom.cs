/*
 * Interacting changes the player's health by a random amount between the two bounds, then destroys
 * the mushroom, so each mushroom can be used once.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour, IInteractable
{
    [SerializeField] private float minHealthAmount;
    [SerializeField] private float maxHealthAmount;

    public void Interact()
    {
        MasterpieceSingletons.main.gameManager.PlayerHealthChange(Random.Range(minHealthAmount, maxHealthAmount));
        Destroy(this.gameObject);
    }

    public bool Interactable()
    {
        return true;
    }
}
