/*
 * A trigger that tells Charon whether the player stands on it and holds the player in place during
 * fast travel. MovePlayer turns off the player's collider and physics once, guarded by set, while
 * Update pins the player to this transform on every frame that movePlayer is true. After a load
 * that saved fastTraveling, BegginWithTravel pins the player for 5 seconds, restores physics,
 * clears the flags and autosaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckPlayerPos : MonoBehaviour, IDataPersistance
{
 [SerializeField] private Charon charon;

 public bool fastTraveling;

 private bool movePlayer;
 private bool set;

 private Rigidbody rb;
 private Collider col;
 private GameObject player;

 public bool goingToFastTravel;

 private void Start()
 {
  rb = MasterpieceSingletons.main.playerManager.player.GetComponent<Rigidbody>();
  col = MasterpieceSingletons.main.playerManager.player.GetComponent<Collider>();
  player = MasterpieceSingletons.main.playerManager.player;
 }

 private void Update()
 {
  if (movePlayer)
  {
   MovePlayer();
   player.transform.position = transform.position;
  }
 }

 private void OnTriggerEnter(Collider other)
 {
  if (other.CompareTag("Player"))
  {
   charon.playerOnPos = true;

   if (goingToFastTravel)
   {
    MovePlayer();
    movePlayer = true;
   }
  }
 }

 private void OnTriggerExit(Collider other)
 {
  if (other.CompareTag("Player"))
  {
   charon.playerOnPos = false;
  }
 }


 void MovePlayer()
 {
  if (!set)
  {
   if(col != null)
    col.enabled = false;

   if (rb != null)
    rb.isKinematic = true;
   
   set = true;
  }
 }

 void NotMovePlayer()
 {
  if(col != null)
   col.enabled = true;

  if (rb != null)
   rb.isKinematic = false;
 }

 IEnumerator BegginWithTravel()
 {
  movePlayer = true;

  yield return new WaitForSeconds(5f);
  
  movePlayer = false;
  fastTraveling = false;
  NotMovePlayer();
  set = false;
  // fastTraveling is already false here, so the autosave's SaveData records that the trip has
  // ended.
  MasterpieceSingletons.main.dataPersistanceManager.AutoSaveGame();
 }

 public void LoadData(GameData data)
 {
  fastTraveling = data.fastTraveling;

  if (data.fastTraveling)
  {
   // The string overload only finds the coroutine if the name matches the method exactly.
   StartCoroutine("BegginWithTravel");
  }
 }

 public void SaveData(GameData data)
 {
  data.fastTraveling = fastTraveling;
 }
}
