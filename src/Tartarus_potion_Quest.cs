/*
 * Shows the second Charon sequence the first time a collider enters while the player holds item 1,
 * and saves its id so that a loaded game turns this object off instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tartarus_potion_Quest : MonoBehaviour, IDataPersistance
{
 private bool done;
 
 [SerializeField] private GameObject sequence_charon2;

 [SerializeField] private string id;

 [ContextMenu("Generate guid for id")]
 private void GenerateGuid()
 {
  id = System.Guid.NewGuid().ToString();
 }

 private void OnTriggerEnter(Collider other)
 {
  // No tag is checked, so any collider can set this off as long as the item is held.
  if (!done && MasterpieceSingletons.main.inventory.HasItem(1))
  {
   sequence_charon2.SetActive(true);
   done = true;
  }
 }

 public void LoadData(GameData data)
 {
  if (data.sequencesStarted.Contains(id))
  {
   transform.gameObject.SetActive(false);
   done = true;
  }
 }

 public void SaveData(GameData data)
 {
  if (done)
  {
   if (data.sequencesStarted.Contains(id))
   {
    data.sequencesStarted.Remove(id);
   }

   data.sequencesStarted.Add(id);
  }
 }
}
