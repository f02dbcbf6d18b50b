/*
 * Barks at the player. Entry plays the bark sound, stops the breathing loop, fires the Bark
 * animation and enables the push-away object passed in as barkObj. Each frame the dog turns toward
 * the player, and once the player is more than 8 units away it returns to the alert state.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class Cerberus_Attack_state : CerberusState
{
    float cooldown;
    bool done;
    public override void EnterState(Cerberus cerb, NavMeshAgent agent, Transform target, Transform transform, Animator anim, GameObject barkObj, AudioSource breatheAs)
    {
        MasterpieceSingletons.main.audioManager.Play3D("cerb_bark", transform.position);
        breatheAs.Stop();
        Debug.Log("D");
        done = false;
        anim.SetTrigger("Bark");
        barkObj.SetActive(true);

        cooldown = 3;
    }

    public override void OnTriggerEnter(Cerberus cerb, Collider other)
    {
        
    }

    public override void OnTriggerExit(Cerberus cerb, Collider other)
    {

    }

    public override void UpdateState(Cerberus cerb, Transform target, Transform transform, NavMeshAgent agent, Animator anim)
    {
        Vector3 _direction = (target.transform.position - cerb.transform.position).normalized;
        Quaternion _lookRotation = Quaternion.LookRotation(new Vector3(_direction.x, 0, _direction.z));
        transform.rotation = Quaternion.Slerp(cerb.transform.rotation, _lookRotation, 10f * Time.deltaTime); 
        if (Vector3.Distance(cerb.transform.position, target.transform.position) > 8 && !done)
        {
            cerb.SwitchState(cerb.cerberus_alert_state);
            // done blocks a second switch until EnterState clears it again.
            done = true;
        }
    }
}
