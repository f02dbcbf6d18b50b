/*
 * Runs the ferryman's fast travel. Interact toggles the travel map while travel is allowed,
 * speaking a quote each time. SceneTravelIndex stores the chosen scene, and Acess either sends
 * Charon over or refuses. Once a location is set and playerOnPos is true, Update starts a single
 * trip, which plays a swim animation before the scene loads. Whether the map may open is saved and
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FORGE3D;

public class Charon : MonoBehaviour, IInteractable, IDataPersistance
{
    [SerializeField] Animator anim;
    [SerializeField] GameObject mapGameObject;
    [SerializeField] GameObject boatObj;
    [SerializeField] Transform playerBoatPos;
    [SerializeField] Animator lodAnim;
    [SerializeField] Transform playerPos;
    [SerializeField] CheckPlayerPos posPlay;
    string sceneTravelName;
    public bool playerOnPos;
    bool traveling;
    bool setLocation;

    [SerializeField] Notification[] travel_quotes;
    [SerializeField] Notification[] no_travel_quotes;
    [SerializeField] Notification[] same_scene_quotes;
    public bool openableMap = true;


    private void Start()
    {
        lodAnim.SetInteger("swim", 0);
        posPlay = playerPos.GetComponent<CheckPlayerPos>();
    }
    /// <summary>
    /// true hides the map, calls Charon over with come1 and marks a location as set; false plays
    /// refusal no1 or no2, since the int Random.Range excludes 3.
    /// </summary>
    public bool Acess(bool acess)
    {
        if (acess) 
        {
            mapGameObject.SetActive(false);
            anim.SetTrigger("come1");
            setLocation = true;
            return true; 
        }
        else
        {
            anim.SetTrigger("no"+Random.Range(1, 3));
            return false;
        }
    }

    void Update()
    {
        // traveling is private and nothing here clears it, so each instance travels at most once.
        if(playerOnPos && !traveling && setLocation)
        {
            Travel();
            traveling = true;
        }
    }
    public bool Interactable()
    {
        return true;
    }
    public void Interact()
    {
        if(openableMap && !traveling)
        {
            // The map's visibility picks the branch: an open map closes with a refusal quote, and
            // a closed one opens with a travel quote. Both branches play travel_deny.
            if (mapGameObject.activeSelf)
            {
                mapGameObject.SetActive(false);
                MasterpieceSingletons.main.gameManager.Notification(no_travel_quotes[Random.Range(0, no_travel_quotes.Length)]);
                MasterpieceSingletons.main.gameManager.StartNotSequence();
                MasterpieceSingletons.main.audioManager.Play("travel_deny");
            }
            else
            {
                mapGameObject.SetActive(true);
                MasterpieceSingletons.main.gameManager.Notification(travel_quotes[Random.Range(0, travel_quotes.Length)]);
                MasterpieceSingletons.main.gameManager.StartNotSequence();
                MasterpieceSingletons.main.audioManager.Play("travel_deny");
            }
        }
    }

    public void SameSceneTravelReaction()
    {
        anim.SetTrigger("no" + Random.Range(1, 3));
        MasterpieceSingletons.main.gameManager.Notification(same_scene_quotes[Random.Range(0, same_scene_quotes.Length)]);
        MasterpieceSingletons.main.gameManager.StartNotSequence();
        // Clearing setLocation keeps Update from starting a trip to the current scene.
        setLocation = false;
    }
    public void SceneTravelIndex(string setScene) 
    {
        // Only records the destination; the trip waits for Acess(true) and for the player to reach
        // position.
        posPlay.goingToFastTravel = true;
        sceneTravelName = setScene;
    }

    public void Travel() 
    {
        StartCoroutine("Traveling");
    }

    IEnumerator Traveling()
    {
        posPlay.fastTraveling = true;
        mapGameObject.SetActive(false);
        // The int overload picks swim variant 1, 2 or 3, while Start sets 0.
        lodAnim.SetInteger("swim", Random.Range(1, 4));
        // The scene loads after a fixed 7 seconds regardless of animation length. It is a map
        // change: the auto-save carries fastTraveling to the destination's boat spot.
        yield return new WaitForSeconds(7);
        MasterpieceSingletons.main.gameManager.LoadScene(sceneTravelName, false);
    }
    public void LoadData(GameData data)
    {
        this.openableMap = data.openableCharonMap;
    }

    public void SaveData(GameData data)
    {
        data.openableCharonMap = this.openableMap;
    }
}
