/*
 * While spawning is true, Update starts a coroutine. The coroutine clears the flag, creates obj at
 * this transform's position and rotation, waits respawnTime seconds, and sets the flag again,
 * giving one spawn per interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject obj;
    [SerializeField] bool spawning;
    [SerializeField] float respawnTime = 40;

    // Update is called once per frame
    void Update()
    {
        if (spawning)
        {
            StartCoroutine("SpawnerThing");
        }
    }

    IEnumerator SpawnerThing()
    {
        spawning= false;
        Instantiate(obj,this.transform.position,this.transform.rotation);
        yield return new WaitForSeconds(respawnTime);
        spawning = true;
    }
}
