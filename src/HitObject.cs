/*
 * On every trigger entry, spawns a stone particle and plays a random 3D crash sound, stones_crash1
 * to stones_crash5.
 */
using UnityEngine;

public class HitObject : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        int variant = Random.Range(1, 6);
        
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("stone_boom", transform.position, default, false);

        MasterpieceSingletons.main.audioManager.Play3D("stones_crash" + variant, transform.position);
    }
}
