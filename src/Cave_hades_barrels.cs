/*
 * Keeps the barrel hidden and out of physics for six seconds after start, then shows it and hands
 * it to physics; each time it enters a trigger on the water layer, a random notification from nots
 * is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cave_hades_barrels : MonoBehaviour
{

    [SerializeField] Notification[] nots;
    [SerializeField] Rigidbody rb;
    [SerializeField] Collider col;
    [SerializeField] GameObject barellObj;
    private void Start()
    {
        StartCoroutine("StartBarrel");
    }

    private void OnTriggerEnter(Collider other)
    {
        
        if(other.gameObject.layer == 4 /*this is water*/)
        {
            // nots needs at least one entry, since an int Random.Range excludes its upper bound
            // and picks 0 to nots.Length - 1.
            MasterpieceSingletons.main.gameManager.Notification(nots[Random.Range(0, nots.Length)]);
            MasterpieceSingletons.main.gameManager.StartNotSequence();
        }
        
    }

    IEnumerator StartBarrel()
    {
        yield return new WaitForSeconds(6);
        rb.isKinematic = false;
        col.enabled = true;
        barellObj.SetActive(true);
    }


}
