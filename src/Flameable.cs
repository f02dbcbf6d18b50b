/*
 * Keeps an object on fire for a timed span. Burning shows the fire and damages an IDamageable on
 * the same object every half second, while Update counts duration down and puts the fire out at
 * zero. Water or liquid particles end the fire early through Axtinguish. A lit object's remaining
 * time is saved under its id and relights it on load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flameable : MonoBehaviour, IDataPersistance
{
    [SerializeField] private int burnableIndex;
    [SerializeField] private GameObject fire;
    public bool cookable;
    [SerializeField] private float duration;
    [SerializeField] private float damage;
    public bool burns;

    /// <summary>
    /// Captured in Awake from the Inspector value; Burning and Axtinguish both reset duration to
    /// it.
    /// </summary>
    private float fullDuration;

    private IDamageable damageable;

    //load and save
    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Awake, as LoadData can relight the fire before Start.
    /// </summary>
    private void Awake() 
    {
        damageable = GetComponent<IDamageable>();
        fullDuration = duration;
    }

    private void SpawnFire() 
    {
        fire.SetActive (true);
    }

    private void Update() 
    {
        if (burns) 
        {
            // A duration of exactly 999 never counts down, so such a fire burns until it is put
            // out.
            if (duration != 999)
            {
                duration -= Time.deltaTime;
            }
             
            if (duration <= 0) 
            {
                fire.SetActive(false);
                burns = false;
            }
        }
    }

    public IEnumerator Burning() 
    {
        // Each new burn restarts from the full time captured in Awake, not from whatever was left.
        duration = fullDuration;

        // Index 1 marks a plant or swamp tree; it is dried and burned down before the fire shows.
        if (burnableIndex == 1)
        {
            Plants plant = GetComponent<Plants>();
            if (plant != null) {
                plant.dried = true;
                plant.fireaspect = true;
            }
            plant?.BurnDown();
            GetComponent<SwampTrees>()?.BurnDown();
        }

        SpawnFire();
        burns = true;

        // The loop tests burns only after each wait and hit; with no IDamageable the coroutine
        // ends at once and Update alone puts the fire out.
        while (burns) 
        {
            if (damageable != null) 
            {
                yield return new WaitForSeconds(0.5f);
                damageable.Damage(damage);
            }
            else 
            {
                yield break;
            }
        }
    }

    public IEnumerator Cooking() 
    {
        SpawnFire();

        // Waits the current duration and never sets burns, so Update does not count this fire
        // down.
        yield return new WaitForSeconds(duration);

        fire.SetActive(false);
    }

    private void OnTriggerEnter(Collider other) 
    {
        // Layer 4 is Unity's built-in Water layer.
        if (other.gameObject.layer == 4 && burns) 
        {
            Axtinguish();
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Liquid") && burns)
        {
            Axtinguish();
        }
    }

    private void Axtinguish() 
    {
        MasterpieceSingletons.main.audioManager.Play3DVariants("fire_sssh", transform.position, UnityEngine.Random.Range(1f, 1.3f));
        MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("smoke", transform.position, new RaycastHit());
        duration = fullDuration;

        // Stops Burning and Cooking alike, so no further damage ticks follow.
        StopAllCoroutines();
        burns = false; 

        Plants plant = GetComponent<Plants>();
        if (plant != null)
        {
            plant.fireaspect = false;
        }

        if (fire != null)
        {
            fire.SetActive(false);
        }
    }

    public void LoadData(GameData data) 
    {
        if (data.flameable_objects.TryGetValue(id, out float savedDuration)) 
        {
            // Only a positive saved time relights the fire, which then burns for the time left.
            if (savedDuration > 0)
            {
                // Burning runs up to its first wait at once and sets duration to fullDuration, so
                // the saved time must be assigned after this call; e.g. a saved 3.5 of a 10 second
                // burn leaves 3.5.
                StartCoroutine(Burning());
            }
            duration = savedDuration;
        }
    }
    public void SaveData(GameData data) 
    {
        // Any earlier entry is dropped first, so a fire that has gone out is left out of the save.
        if (data.flameable_objects.ContainsKey(id))
        {
            data.flameable_objects.Remove(id);
        }

        if (!burns)
        {
            return;
        }

        data.flameable_objects.Add(id, duration);
    }
}
