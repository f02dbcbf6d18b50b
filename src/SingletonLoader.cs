using UnityEngine;

/// <summary>
/// Put one in each scene that can be loaded first, so the hub exists however the game starts.
/// </summary>
public class SingletonLoader : MonoBehaviour
{
    [SerializeField]
    private GameObject masterSingletonPrefab;
    void Awake()
    {
        // Once the hub exists, every later loader removes itself, so the hub is never instantiated
        // twice.
        if (MasterpieceSingletons.main == null)
        {
            Instantiate(masterSingletonPrefab);
        }
            
        else    // In case it does already exist, and you want to go back to this scene - this loader will be destroyed
            Destroy(gameObject);
    }
}
