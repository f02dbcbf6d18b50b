/*
 * Central lookup of player-related objects and components. Awake fills it in every scene except
 * build indices 0, 1 and 9. References set in the inspector are kept. The rest are found by type,
 * by tag, through Camera.main or by fixed child paths under the camera holder. The steps depend on
 * each other's order: mainCamera comes before camShake and cameraHolder, cameraHolder before the
 * path lookups, player before its components, and gunBob before viewmodel.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public GameObject player;
    public Camera mainCamera;
    public Camera ui_Camera;
    public GameObject cameraHolder;
    public CameraHolderElements cameraHolderElements;
    public GameObject orientation;
    public Transform noclipPoint;

    public PlayerLook playerLook;
    public PlayerMovementAdvanced playerMovement;
    public Player_RockPaperScissors player_RockPaperScissors;
    public WeaponSway weaponSway;
    public GunBob gunBob;
    public CamShake camShake;
    public Gun hands;
    public Animator handsAnim;
    public HoldObjects holdObjects;
    public Viewmodel viewmodel;
    private int currentScene;
    /// <summary>
    /// Scenes, by build index, in which Awake leaves every reference as the inspector set it.
    /// </summary>
    private List<int> nonPlayerScenes = new List<int>
    {
        0,1,9
    };
    void Awake()
    {
        currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

        if(nonPlayerScenes.Contains(currentScene)) return;
        
        // assign properties only if they were not assigned in the inspector
        if(player == null)
            player = FindObjectOfType<PlayerMovementAdvanced>().gameObject;
            
        if(mainCamera == null)
            mainCamera = Camera.main;

        if(camShake == null)
            camShake = mainCamera.transform.GetComponent<CamShake>();

        if(cameraHolder == null)
            cameraHolder = mainCamera.transform.root.gameObject;

        if(cameraHolderElements == null)
            cameraHolderElements = cameraHolder.GetComponent<CameraHolderElements>();


        if(orientation == null)
            orientation = GameObject.FindGameObjectWithTag("Orientation");
            
        if(noclipPoint == null)    
            noclipPoint = cameraHolder.transform.Find("SecondHolder/Camera/NoclipPoint");

        if(ui_Camera == null)
            ui_Camera = cameraHolder.transform.Find("SecondHolder/UI_Camera").GetComponent<Camera>();


        if(playerLook == null)
            playerLook = player.GetComponent<PlayerLook>();

        if(playerMovement == null)
            playerMovement = player.GetComponent<PlayerMovementAdvanced>();
        
        if(player_RockPaperScissors == null)
            player_RockPaperScissors = cameraHolder.transform.Find("SecondHolder/WeaponHolder/Hands").GetComponent<Player_RockPaperScissors>();

        if(hands == null)
            hands = cameraHolder.transform.Find("SecondHolder/WeaponHolder/Hands").GetComponent<Gun>();

        if(gunBob == null)
            gunBob = cameraHolder.transform.Find("SecondHolder/WeaponHolder").GetComponent<GunBob>();

        if(weaponSway == null)
            weaponSway = cameraHolder.transform.Find("SecondHolder/WeaponHolder").GetComponent<WeaponSway>();
        
        if(handsAnim == null)
            handsAnim = cameraHolder.transform.Find("SecondHolder/WeaponHolder/Hands/handremakeremakeremake").GetComponent<Animator>();


        // Unity's bool conversion of a component is false for null or destroyed objects, so this
        // works like the null checks above.
        if(!holdObjects)
            holdObjects = cameraHolder.transform.GetComponent<HoldObjects>();

        if(!viewmodel)
            viewmodel = gunBob.GetComponentInChildren<Viewmodel>();
    }
}
