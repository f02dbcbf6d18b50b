/*
 * Base class for HellHand's states; HellHand passes its enter, update and trigger calls to it.
 */
using UnityEngine;

public abstract class HH_State
{
 public abstract void EnterState(HellHand hh, Animator anim);
 public abstract void UpdateState(HellHand hh, Animator anim);

 public abstract void OnTriggerEnter(Collider other, Animator anim);
}
