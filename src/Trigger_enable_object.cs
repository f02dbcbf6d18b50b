/*
 * On the player's first entry, the target object is activated, or deactivated when disable_object
 * is set. If revert_overTime is on, it is switched back after revert_time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trigger_enable_object : MonoBehaviour
{
    [SerializeField] private GameObject g_object;
    [SerializeField] private bool revert_overTime;
    [SerializeField] private float revert_time;
    [SerializeField] private bool disable_object;
    private bool done;
    

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            g_object.SetActive(!disable_object);
            if (revert_overTime)
            {
                StartCoroutine(WaitToRevert());
            }
            // done is only ever set to true, so later entries do nothing.
            done = true;
        }
    }

    IEnumerator WaitToRevert()
    {
        yield return new WaitForSeconds(revert_time);
        g_object.SetActive(disable_object);
    }
}
