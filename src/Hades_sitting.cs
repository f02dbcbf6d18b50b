/*
 * Plays the Point animation whenever a Player-tagged collider enters the trigger.
 */
using UnityEngine;

public class Hades_sitting : MonoBehaviour
{
 [SerializeField] private Animator anim;

 private void OnTriggerEnter(Collider other)
 {
  if (other.CompareTag("Player"))
  {
   anim.SetTrigger("Point");
  }
 }
}
