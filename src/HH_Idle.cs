/*
 * The hand's idle state: entering picks idle animation 0 or 1, and a Player-tagged collider
 * entering the trigger starts the attack animation.
 */
using UnityEngine;

public class HH_Idle : HH_State
{
 public override void EnterState(HellHand hh, Animator anim)
 {
  anim.SetInteger("idle", Random.Range(0, 2));
 }

 public override void UpdateState(HellHand hh, Animator anim)
 {
  
 }

 public override void OnTriggerEnter(Collider other, Animator anim)
 {
  if (other.CompareTag("Player"))
  {
   anim.SetTrigger("attack");
  }
 }
}
