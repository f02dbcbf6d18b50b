/*
 * When an object tagged Potion hits this collider, Cerberus falls asleep, a glass-break effect and
 * sound play where the potion was, the door opens, and the potion is destroyed last.
 */
using UnityEngine;

public class Cerberus_potion_detect : MonoBehaviour
{
    [SerializeField] Cerberus cerberus;
    [SerializeField] Animator doorAnim;
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Potion")
        {
            cerberus.SwitchState(cerberus.cerberus_sleep_state);
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoll_glass_destr", collision.transform.position, default(RaycastHit));
            MasterpieceSingletons.main.audioManager.Play3D("glass_break", collision.transform.position);
            doorAnim.SetTrigger("Open");
            Destroy(collision.gameObject);
        }
    }
}
