using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hub for the game's managers, built anew in each scene by its SingletonLoader. Only the first
/// instance survives, and every other script reaches the managers through main.
/// </summary>
public class MasterpieceSingletons : MonoBehaviour
{
    // This keeps the current running instance of the MasterpieceSingletons
    public static MasterpieceSingletons main { get; private set; }

    public PlayerManager playerManager { get; private set; }
    public GameManager gameManager { get; private set; }
    public SettingsManager settingsManager { get; private set; }
    public Inventory inventory { get; private set; }
    public ObjectPooler objectPooler { get; private set; }
    public SpawnObject spawnObject { get; private set; }
    public Canvas gameCanvas { get; private set; }
    public UIElements uIElements { get; private set; }
    public AudioManager audioManager { get; private set; }
    public MusicManager musicManager { get; private set; }
    public ItemDatabase itemDatabase { get; private set; }
    public QuestDatabase questDatabase { get; private set; }
    public CharacterVoiceover characterVoiceover { get; private set; }
    public DataPersistanceManager dataPersistanceManager { get; private set; }

    /// <summary>
    /// Lookups assume a fixed prefab layout: GameManager, PlayerManager, ObjectPooler, SpawnObject,
    /// Inventory, ItemDatabase, QuestDatabase, SettingsManager and CharacterVoiceover share one
    /// child object, and MusicManager sits next to AudioManager.
    /// </summary>
    void Awake()
    {
        // If another instance exists in the scene, destroy this one and do nothing
        if (main != null)
        {
            // A duplicate destroys its whole object, so its child managers never register and main
            // keeps pointing at the first copy.
            Destroy(gameObject);
            return;
        }


        Application.backgroundLoadingPriority = ThreadPriority.Low;
        // Unparenting must happen before other code treats this as the hub, since the object has
        // to be a root.
        transform.parent = null; // This needs to be a parentless object
        main = this;        // Set this object as the current instance of the class

        transform.localScale = Vector3.one; // Sometimes the object this is attached to is squished, so we fix it here.
        // Later lookups go through gameManager and gameCanvas, so those two children must exist or
        // the calls below throw.
        gameManager = GetComponentInChildren<GameManager>();
        playerManager = gameManager.GetComponent<PlayerManager>();
        objectPooler = gameManager.GetComponent<ObjectPooler>();
        spawnObject = gameManager.GetComponent<SpawnObject>();
        gameCanvas = GetComponentInChildren<Canvas>();
        uIElements = gameCanvas.GetComponent<UIElements>();
        audioManager = GetComponentInChildren<AudioManager>();
        musicManager = audioManager.GetComponent<MusicManager>();
        inventory = gameManager.GetComponent<Inventory>();
        itemDatabase = gameManager.GetComponent<ItemDatabase>();
        questDatabase = gameManager.GetComponent<QuestDatabase>();
        settingsManager = gameManager.GetComponent<SettingsManager>();
        characterVoiceover = gameManager.GetComponent<CharacterVoiceover>();
        dataPersistanceManager = GetComponentInChildren<DataPersistanceManager>();
    }
}
