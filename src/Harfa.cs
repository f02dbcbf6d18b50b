/*
 * Plays one clip picked at random from clipa on each interaction; it is always interactable.
 */
using UnityEngine;

public class Harfa : MonoBehaviour, IInteractable
{
    [SerializeField] private AudioSource ass;
    [SerializeField] private AudioClip[] clipa; 

    public void Interact()
    {
        ass.clip = clipa[Random.Range(0, clipa.Length)];
        ass.Play();
    }

    public bool Interactable()
    {
        return true; 
    }
}
