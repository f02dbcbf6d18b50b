/*
 * Base for the dog's behaviour states: Cerberus calls EnterState on each switch and UpdateState
 * every frame, and forwards its trigger enter and exit events to the two hooks.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class CerberusState
{
    public abstract void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs);

    public abstract void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim);

    public abstract void OnTriggerEnter(Cerberus cerb, Collider other);
    public abstract void OnTriggerExit(Cerberus cerb, Collider other);
}
