/*
 * Halts the agent and sits for a random rest, then goes back to wandering; the player entering the
 * trigger ends the rest early by raising the alert.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Cerberus_Sitting_state : CerberusState
{
    float cooldown;
    bool timed;

    public override void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs )
    {
        Debug.Log("B");
        anim.SetTrigger("Sit");
        // The int overload excludes the upper bound, so the rest lasts a whole 10 to 24 seconds.
        cooldown = Random.Range(10, 25);
        timed = false;
        agent.isStopped = true;
    }

    public override void OnTriggerEnter(Cerberus cerb, Collider other)
    {
        if (other.CompareTag("Player"))
        {
            cerb.SwitchState(cerb.cerberus_alert_state);
        }
    }
    public override void OnTriggerExit(Cerberus cerb, Collider other)
    {

    }

    public override void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim)
    {
        if(cooldown > 0)
        {
            cooldown -= Time.deltaTime;
            // timed stops the switch from repeating until the next entry resets the countdown.
            if (cooldown <= 0 && !timed)
            {
                cerb.SwitchState(cerb.cerberus_walk_state);
                timed = true;
            }
        }
    }
}
