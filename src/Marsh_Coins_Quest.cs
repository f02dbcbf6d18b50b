/*
 * A trigger that moves the player through a three-step story, each step needing the one before.
 * The first entry shows sequence 1 and sets the coin quest after 12 seconds. Having at least 3
 * coins shows sequence 2 and moves the quests on, and holding item 1 shows sequence 3. Each
 * finished step's id is saved to sequencesStarted and read back on load so the step does not
 * replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Marsh_Coins_Quest : MonoBehaviour, IDataPersistance
{
 [SerializeField] private Quest coinQuest;
 [SerializeField] private Quest potionQuest;

 private bool done1;
 private bool done2;
 private bool done3;
 private bool ready1;
 private bool ready2;

 [SerializeField] private GameObject another_sequence1;
 [SerializeField] private GameObject another_sequence2;
 [SerializeField] private GameObject another_sequence3;

 [SerializeField] private string id1;
 [SerializeField] private string id2;
 [SerializeField] private string id3;

 /// <summary>
 /// Run from the Inspector's context menu to give each step a new GUID id.
 /// </summary>
 [ContextMenu("Generate guid for id")]
 private void GenerateGuid()
 {
  id1 = System.Guid.NewGuid().ToString();
  id2 = System.Guid.NewGuid().ToString();
  id3 = System.Guid.NewGuid().ToString();
 }

 private void OnTriggerEnter(Collider other)
 {
  if (other.CompareTag("Player"))
  {
   if (!done1)
   {
    another_sequence1.SetActive(true);
    StartCoroutine(SetQuest());
    done1 = true;
   }

   // done1 is set just above, so a player who already holds 3 coins and item 1 can pass all three
   // steps on one entry; the coins are only checked, not spent.
   if (!done2 && done1 && MasterpieceSingletons.main.inventory.coins >= 3)
   {
    StartCoroutine(ProgressQuests());
    another_sequence2.SetActive(true);
    done2 = true;
   }

   
   if (!done3 && done2 && MasterpieceSingletons.main.inventory.HasItem(1))
   {
    another_sequence3.SetActive(true);
    done3 = true;
   }
  }
 }

 public void LoadData(GameData data)
 {
  if (data.sequencesStarted.Contains(id1))
  {
   done1 = true;
   Debug.Log("Seq 1: " + done1);
  }

  if (data.sequencesStarted.Contains(id2))
  {
   done2 = true;
   Debug.Log("Seq 2: " + done2);
  }

  if (data.sequencesStarted.Contains(id3))
  {
   done3 = true;
   Debug.Log("Seq 3: " + done3);
  }
 }

 IEnumerator SetQuest()
 {
  yield return new WaitForSeconds(12f);
  MasterpieceSingletons.main.gameManager.SetQuest(coinQuest, true, false);
 }
 
 /// <summary>
 /// Three seconds in, the main quest moves to step 12, and three seconds later the potion quest is
 /// set.
 /// </summary>
 IEnumerator ProgressQuests()
 {
  yield return new WaitForSeconds(3f);
  
  MasterpieceSingletons.main.gameManager.QuestNextStep("Escape the Underworld", 12, true);
  
  yield return new WaitForSeconds(3f);
  MasterpieceSingletons.main.gameManager.SetQuest(potionQuest, true, false);
 }
 public void SaveData(GameData data)
 {
  SaveSequences(id1, done1, data);
  SaveSequences(id2, done2, data);
  SaveSequences(id3, done3, data);
 }

 void SaveSequences(string id, bool done, GameData gd)
 {
  if (!done)
   return;
  
  if (gd.sequencesStarted.Contains(id))
  {
   gd.sequencesStarted.Remove(id);
  }
  gd.sequencesStarted.Add(id);
 }
}
