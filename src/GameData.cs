/*
 * Holds what a save slot records: scene, coins, player pose, inventory, quests, and lists or maps
 * keyed by string ids that mark which world objects were collected, broken, unlocked or changed.
 * The constructor builds a new game's starting state, with every list and map empty rather than
 * null, so code can add to them at once.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public string id;
    public Texture2D screenShot;
    public bool show_id;
    /// <summary>
    /// The constructor leaves this alone, so a new game starts it at 0.
    /// </summary>
    public long lastUpdated;

    //scene
    public string scene_name;

    //items
    public int coins;
    public int secretsFound;

    //royal chamber
    public bool birdCured = false;

    //brief text
    public string brief_text = "";

    //Player inventory
    public List<TheItem> inventoryItems;

    /// <summary>
    /// The constructor creates neither this nor inventoryItems, so both start null.
    /// </summary>
    public ItemController[] inventoryItemContexts;

    public bool openableCharonMap = false;

    public Vector3 playerPosition;

    public float xRotation, yRotation;

    /// <summary>
    /// The constructor leaves this alone, so it starts at 0 like the two rotations.
    /// </summary>
    public float playerOrientation;

    //Fast travel
    public bool fastTraveling = false;

    public bool updatePlayerPos = true;

    public List<string> levelsUnlocked;

    public List<int> inv_itemsIds;

    public List<string> coinsCollected;

    public List<string> sequencesStarted;

    public List<string> notificationsPassed;

    public List<string> instabreak_onjects;

    public List<string> pressur_plates;

    public List<string> unlocked_doors;

    public List<string> broken_objects;

    public SerialyzableDictionary<string, float> damageable_objects;

    public SerialyzableDictionary<string, float> flameable_objects;

    public SerialyzableDictionary<string, bool> plants;

    public SerialyzableDictionary<string, SerializableTransform> movableObjects;

    /// <summary>
    /// SerializeReference keeps the object's concrete type when it is serialized, so a subclass
    /// instance such as the walking state set below is stored as that subclass.
    /// </summary>
    [SerializeReference] public CerberusState current_Cerberus_State;

    public List<string> questTriggers_added;

    public SerialyzableDictionary<int, string> quests;

    public SerialyzableDictionary<int, int> quests_progress;

    public List<string> puzzles;

    // the values defined in this constructor will be the default values
    // theres nothing written in the data to save when starting a new game
    public GameData()
    {
        id = null;
        screenShot = null;
        show_id = false;
        // A new game begins in the scene named Hades.
        scene_name = "Hades";
        coins = 0;
        secretsFound = 0;
        birdCured = false;
        brief_text = "";
        openableCharonMap = false;
        fastTraveling = false;
        updatePlayerPos = true;
        levelsUnlocked = new List<string>();
        inv_itemsIds = new List<int>();

        quests = new SerialyzableDictionary<int, string>();

        quests_progress = new SerialyzableDictionary<int, int>();

        coinsCollected = new List<string>();
        sequencesStarted = new List<string>();
        notificationsPassed = new List<string>();
        instabreak_onjects = new List<string>();
        pressur_plates = new List<string>();
        unlocked_doors = new List<string>();
        broken_objects = new List<string>();
        puzzles = new List<string>();
        questTriggers_added = new List<string>();
        damageable_objects = new SerialyzableDictionary<string, float>();
        flameable_objects = new SerialyzableDictionary<string, float>();
        plants = new SerialyzableDictionary<string, bool>();
        movableObjects = new SerialyzableDictionary<string, SerializableTransform>();
        playerPosition = new Vector3(0, 0, 0);
        xRotation = 0;
        yRotation = 0;

        // A new game starts with this walking state for Cerberus.
        current_Cerberus_State = new Cerberus_Walking_state();
    }

}
