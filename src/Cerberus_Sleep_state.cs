/*
 * Puts the dog to sleep: entry hides the push-away object and plays the Sleep animation. Every
 * handler is empty, so nothing in this state wakes it; only a SwitchState from outside leaves it.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Cerberus_Sleep_state : CerberusState
{
    public override void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs)
    {
        Debug.Log("Z");
        barkObj.SetActive(false);
        anim.SetTrigger("Sleep"); 
    }

    public override void OnTriggerEnter(Cerberus cerb, Collider other)
    {
        
    }

    public override void OnTriggerExit(Cerberus cerb, Collider other)
    {
        
    }

    public override void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim)
    {
        
    }
}
