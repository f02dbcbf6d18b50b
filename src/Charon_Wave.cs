/*
 * Fires the wave animation trigger when the player enters this trigger volume and again when the
 * player leaves it.
 */
using UnityEngine;

public class Charon_Wave : MonoBehaviour
{
    [SerializeField] Animator anim;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            anim.SetTrigger("wave");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            anim.SetTrigger("wave");
        }
    }
}
