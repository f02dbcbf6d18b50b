/*
 * Wanders. Entry resumes the agent and heads for a random reachable point near the dog. Arriving
 * within one unit switches to sitting, and the player entering the trigger raises the alert.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Cerberus_Walking_state : CerberusState
{
    public override void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs)
    {
        Debug.Log("A");
        agent.isStopped = false;
        anim.SetTrigger("Walk");
        agent.SetDestination(Wander(transform));
    }

    public override void OnTriggerEnter(Cerberus cerb, Collider other)
    {
        if (other.CompareTag("Player"))
        {
            cerb.SwitchState(cerb.cerberus_alert_state);
            return;
        }
       
    }

    public override void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim)
    {
        // remainingDistance can read below 1 before a fresh path is computed, so arrival waits for
        // the path.
        if (!agent.pathPending && agent.remainingDistance < 1)
        {
            cerb.SwitchState(cerb.cerberus_sit_state);
            return;
        }
    }

    private Vector3 Wander(Transform transform)
    {
        // Stays at the world origin when no navmesh point is found, and the agent is then sent
        // toward the origin.
        Vector3 newPosition = Vector3.zero;
        NavMeshHit navHit;

        // Picks a point up to 20 units from the dog in any direction, then snaps it to the nearest
        // navmesh point within 20 units.
        if (NavMesh.SamplePosition(Random.insideUnitSphere * 20 + transform.position, out navHit, 20, 1))
        {
            newPosition = navHit.position;
        }

        return newPosition;
    }

    public override void OnTriggerExit(Cerberus cerb, Collider other)
    {

    }
}
