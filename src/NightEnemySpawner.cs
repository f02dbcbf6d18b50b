/*
 * Fills the area around the player with enemies at night, up to maxObjects in all, by dropping
 * rays from a fixed height onto random spots. Each night frame it also moves any enemy farther
 * than radius from the player to a random spot within radius at its own height. By day Update does
 * nothing, so spawned enemies stay put; with no GameManager it runs every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class NightEnemySpawner : MonoBehaviour
{
    public float radius = 300;
    public GameObject player;
    public List<GameObject> enemies;
    public int maxObjects = 200;
    public int skyRaycastDistance = 123;

    List<GameObject> spawnedEnemies = new List<GameObject>();

    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = MasterpieceSingletons.main.gameManager;
    }

    // Update is called once per frame
    void Update()
    {
        if (gm != null && !gm.isNight) return;

        // Casts at most maxObjects rays a frame; a ray that misses everything or hits a NoSpawn
        // collider spends one without adding an enemy, and later frames fill the rest.
        int attempts = 0;
        while (spawnedEnemies.Count < maxObjects && attempts++ < maxObjects)
        {
            Vector3 randomDirection = (Random.insideUnitSphere * radius);
            // desiredPos.y is overwritten below, so rays start at world height skyRaycastDistance,
            // not above the player.
            randomDirection = new Vector3(randomDirection.x, skyRaycastDistance, randomDirection.z);
            Vector3 desiredPos = player.transform.position + randomDirection;
            desiredPos.y = skyRaycastDistance;

            if (Physics.Raycast(desiredPos, Vector3.down, out RaycastHit hit))
            {
                // A hit within 75 units ends the whole Update for this frame, so the relocation
                // pass below is skipped too.
                if (Vector3.Distance(hit.point, player.transform.position) < 75) return;
                if (hit.collider.gameObject.tag != "NoSpawn")
                {
                    GameObject enemy = Instantiate(enemies[Random.Range(0, enemies.Count)], hit.point, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
                    spawnedEnemies.Add(enemy);
                }
            }
        }

        for (int i = 0; i < spawnedEnemies.Count; i++)
        {
            GameObject enemy = spawnedEnemies[i];
            float distance = (enemy.transform.position - player.transform.position).magnitude;
            // Distance is three-dimensional, so height difference counts; with radius 300, an
            // enemy 350 units away is moved back within range.
            if (distance > radius)
            {
                Vector3 randomPoint = Random.insideUnitSphere * radius;
                randomPoint += player.transform.position;
                randomPoint.y = enemy.transform.position.y;

                enemy.transform.position = randomPoint;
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
