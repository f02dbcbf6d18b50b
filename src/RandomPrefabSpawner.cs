/*
 * Keeps up to maxObjects prefabs scattered around the player. Rays are dropped from a fixed world
 * height onto random spots, and a random prefab with random yaw is placed where each lands. Every
 * frame, objects farther than radius from the player are moved to a random spot within radius at
 * their own height, so the set follows the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomPrefabSpawner : MonoBehaviour
{
    public float radius = 300;
    public GameObject player;
    public List<GameObject> prefabs;
    public int maxObjects = 200;
    public int skyRaycastDistance = 123;

    List<GameObject> spawnedObjects = new List<GameObject>();

    // Update is called once per frame
    void Update()
    {
        // At most maxObjects rays a frame: with no ground to spawn on below, later frames try again.
        int attempts = 0;
        while (spawnedObjects.Count < maxObjects && attempts++ < maxObjects)
        {
            Vector3 randomDirection = (Random.insideUnitSphere * radius);
            // This y is overwritten below, so rays start at world height skyRaycastDistance, not
            // relative to the player.
            randomDirection = new Vector3(randomDirection.x, skyRaycastDistance, randomDirection.z);
            Vector3 desiredPos = player.transform.position + randomDirection;
            desiredPos.y = skyRaycastDistance;

            if (Physics.Raycast(desiredPos, Vector3.down, out RaycastHit hit))
            {
                // A hit within 75 units of the player ends Update for this frame and skips the
                // relocation pass as well.
                if (Vector3.Distance(hit.point, player.transform.position) < 75) return;
                // Colliders tagged NoSpawn reject the point; the loop then tries another random
                // point while attempts remain.
                if (hit.collider.gameObject.tag != "NoSpawn")
                {
                    GameObject spawnedObject = Instantiate(prefabs[Random.Range(0, prefabs.Count)], hit.point, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
                    spawnedObjects.Add(spawnedObject);
                }
            }
        }

        for (int i = 0; i < spawnedObjects.Count; i++)
        {
            GameObject spawnedObject = spawnedObjects[i];
            float distance = (spawnedObject.transform.position - player.transform.position).magnitude;
            if (distance > radius)
            {
                // The new spot is not raycast, so with radius 300 an object 350 units away
                // reappears at its old height, which may sit above or below the ground there.
                Vector3 randomPoint = Random.insideUnitSphere * radius;
                randomPoint += player.transform.position;
                randomPoint.y = spawnedObject.transform.position.y;

                spawnedObject.transform.position = randomPoint;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(player.transform.position, radius);

        Gizmos.color = Color.red;
        Gizmos.DrawRay(player.transform.position, Vector3.up * skyRaycastDistance);
    }
}
