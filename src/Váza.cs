using UnityEngine;

/// <summary>
/// Vase that breaks on a hard impact or an InstaWreck trigger, drops or reveals a reward, and stays
/// broken across saves.
/// </summary>
public class Váza : MonoBehaviour, IHoldable, IDataPersistance
{
    [SerializeField] private GameObject obj;
    [SerializeField] private GameObject childObj;
    [SerializeField] private Rigidbody rb;
    [SerializeField] private Collider col;
    [SerializeField] private AudioSource ass;
    [SerializeField] private AudioClip[] vaza_break;
    [SerializeField] private AudioClip[] vaza_hold;

    [SerializeField] private bool objectInMap;
    [SerializeField] private bool unbreakable;
    [SerializeField] private bool green;

    private bool played;
    private bool broken;

    //load and save
    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void Start()
    {
        ass = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Speed above 5 breaks it; broken keeps this from repeating.
        if (rb.velocity.magnitude > 5 && !unbreakable && !broken) 
        {
            Break();
            broken = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("InstaWreck") && !unbreakable) 
        {
            Break();
            broken = true;
        }
    }

    private void Break() 
    {
        // The break sound plays only once even if Break runs again.
        if (!played)
        {
            ass.clip = vaza_break[UnityEngine.Random.Range(0, vaza_break.Length)];
            ass.Play();
            played = true;
        }

        //dust...
        if (green)
        {
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("destVaza_green_part", transform.position, new RaycastHit());
        }
        else
        {
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("destVaza_part", transform.position, new RaycastHit());
        }
        //spawn the reward item, or move the one placed in the scene here and activate it
        if (!objectInMap)
        {
            // A reward prefab is spawned by a live break only: a load sets broken before Break, so it
            // spawns no second reward.
            if (obj != null && !broken)
            {
                Instantiate(obj, transform.position, Quaternion.identity);
            }
        }
        else
        {
            if(obj != null) 
            {
                obj.transform.position = transform.position;
                obj.SetActive(true);
            }
        }

        // Physics and collision stop at once; the object is hidden 0.7 seconds later so the sound
        // and dust can finish.
        rb.isKinematic = true;
        if (col != null)
        {
            col.enabled = false;
        }

        if (childObj != null)
        {
            childObj.SetActive(false);
        }
        Invoke("SwitchOffGameObject", 0.7f); 
    }
    private void SwitchOffGameObject()
    {
        gameObject.SetActive(false);
    }

    public bool isHoldable()
    {
        ass.clip = vaza_hold[UnityEngine.Random.Range(0, vaza_hold.Length)];
        ass.Play();
        return true;
    }

    public void LoadData(GameData data)
    {
        // A vase saved as broken runs Break again on load, with the scene-placed reward moved here;
        // a reward prefab is not spawned again.
        if (data.instabreak_onjects.Contains(id))
        {
            broken = true;
            Break();
        }
    }
    public void SaveData(GameData data)
    {
        if (broken) 
        {
            // Removed before adding so the id appears once.
            if (data.instabreak_onjects.Contains(id))
            {
                data.instabreak_onjects.Remove(id);
            }
            data.instabreak_onjects.Add(id);
        }
    }
}
