/*
 * Sends the dog back to its guard spot at double speed once it has noticed the player. On arrival
 * it turns toward the player and sits once. If the player comes within one unit it attacks, and if
 * the player leaves the trigger it wanders again. Speed and animation rate return to normal before
 * either switch.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Cerberus_Alert_state : CerberusState
{
    bool done;

    Transform guardPos;

    float defaultAgentSpeed;

    public override void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs)
    {
        // Both switches made in this class restore the base speed first, so each entry records the
        // undoubled speed before doubling it.
        defaultAgentSpeed = agent.speed;
        EnableHighSpeedAnimations(true, anim, agent);

        done = false;
        if (!breatheAs.isPlaying) breatheAs.Play();

        anim.SetTrigger("Walk");
        agent.SetDestination(target.position);

        MasterpieceSingletons.main.audioManager.Play3D("cerb_wof", transform.position);
        MasterpieceSingletons.main.audioManager.Stop("cerb_bark");

        Debug.Log("C");
        agent.isStopped = false;
        // In EnterState the target is the guard position, while UpdateState receives the player,
        // so the guard spot is kept here for later frames.
        guardPos = target;
        barkObj.SetActive(false);

    }

    public override void OnTriggerEnter(Cerberus cerb, Collider other)
    {
    }

    public override void OnTriggerExit(Cerberus cerb, Collider other)
    {
        
        if (other.CompareTag("Player"))
        {
            EnableHighSpeedAnimations(false, cerb.anim, cerb.agent);
            cerb.SwitchState(cerb.cerberus_walk_state);
        }
    }

    public override void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim)
    {
        if (Vector3.Distance(cerb.transform.position, target.transform.position) < 1)
        {
            EnableHighSpeedAnimations(false, anim, agent);

            cerb.SwitchState(cerb.cerberus_attack_state);
            return;
        }

        if (Vector3.Distance(cerb.transform.position, guardPos.position) < 1)
        {
            Vector3 _direction = (target.transform.position - cerb.transform.position).normalized;
            Quaternion _lookRotation = Quaternion.LookRotation(new Vector3(_direction.x, 0, _direction.z));
            // With t = 10 × deltaTime, at 60 fps about a sixth of the remaining angle is turned
            // each frame, easing the dog toward the player.
            transform.rotation = Quaternion.Slerp(cerb.transform.rotation, _lookRotation, 10f * Time.deltaTime);
            if (!done)
            {
                Debug.Log("C1");
                anim.SetTrigger("Sit");
                done = true; 
            }
        }

    }

    private void EnableHighSpeedAnimations(bool enable, Animator anim, NavMeshAgent agent)
    {
        if(enable)
        {
            anim.speed = 2f;
            agent.speed = defaultAgentSpeed * 2;
        }
        else
        {
            anim.speed = 1;
            agent.speed = defaultAgentSpeed;
        }
    }
}
