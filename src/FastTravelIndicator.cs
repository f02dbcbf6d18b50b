/*
 * A fast-travel sign that works with Charon: it shows the coin price, sells the unlock and then
 * sets Charon's destination. CheckUnlock picks the icon and text from notReleased, unlocked and
 * the player's coins, and it runs both in Start and after LoadData. Interact makes the same checks
 * in the same order and spends coins on a first unlock. levelIndex holds a scene name, which is
 * compared with the active scene and stored in the save's levelsUnlocked list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class FastTravelIndicator : MonoBehaviour, IInteractable, IDataPersistance
{
 [SerializeField] private TextMeshPro textt;
 [SerializeField] private Charon charon;
 [SerializeField] private int requiredCoins;
 [SerializeField] private SpriteRenderer icon;

 [SerializeField] private string levelIndex;
 [SerializeField] private bool unlocked;

 [SerializeField] private Sprite travell_sprite;
 
 [SerializeField] private Sprite lock_sprite;
 [SerializeField] private Sprite unlock_sprite;
 
 [SerializeField] private Color color_yes;
 [SerializeField] private Color color_no;
 [SerializeField] private Color color_not_released;

 [SerializeField] private ParticleSystem part;

 [SerializeField] private bool notReleased;

 public bool Interactable()
 {
  return true;
 }

 private void Start()
 {
  CheckUnlock();
 }

 void CheckUnlock()
 {
  textt.text = MasterpieceSingletons.main.inventory.coins + "/" + requiredCoins;
  textt.enabled = true;

  if (notReleased)
  {
   icon.color = color_no;
   textt.enabled = false;
   return;
  }
  
  if (unlocked)
  {
   icon.sprite = travell_sprite;
   icon.color = color_yes;
   textt.enabled = false;
   return;
  }

  // A locked sign shows the unlock sprite once the player can pay and the lock sprite otherwise;
  // both use color_not_released.
  if (MasterpieceSingletons.main.inventory.coins >= requiredCoins)
  {
   icon.sprite = unlock_sprite;
   icon.color = color_not_released;
  }
  else
  {
   icon.sprite = lock_sprite;
   icon.color = color_not_released;
  }
  
 }

 public void Interact()
 {
  if (notReleased)
  {
   MasterpieceSingletons.main.audioManager.Play3DVariants("impact_boom", transform.position, Random.Range(.85f, 1.2f));
   MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("travel_denied", transform.position);
      MasterpieceSingletons.main.gameManager.BriefNotification("World in development", 1f);
   return;
  }
  
  if (unlocked)
  {
   SetDestination();
   return;
  }

  if (MasterpieceSingletons.main.inventory.coins >= requiredCoins)
  {
   // Example: 5 coins against a price of 3 leaves 2, and the sign then sets the destination
   // straight away.
   MasterpieceSingletons.main.inventory.coins -= requiredCoins;
   
   icon.sprite = travell_sprite;
   icon.color = color_yes;
   unlocked = true;
   textt.enabled = false;
   SetDestination();
  }
  else
  {
   textt.text = MasterpieceSingletons.main.inventory.coins + "/" + requiredCoins;
   charon.Acess(false);
   MasterpieceSingletons.main.audioManager.Play3DVariants("impact_boom", transform.position, Random.Range(.85f, 1.2f));

   MasterpieceSingletons.main.gameManager.BriefNotification("Not enought coins!", 1f);
  }
 }

 void SetDestination()
 {
  // Choosing the scene the player is already in only gets a reaction from Charon and leaves access
  // off.
  if (SceneManager.GetActiveScene().name == levelIndex)
  {
   charon.Acess(false);
   charon.SameSceneTravelReaction();
   MasterpieceSingletons.main.audioManager.Play3DVariants("impact_clap", transform.position, Random.Range(.85f, 1.2f));
  }
  else
  {
   MasterpieceSingletons.main.audioManager.Play3D("travel_unlock", transform.position);
   MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("set_dest_part", transform.position);
   charon.SceneTravelIndex(levelIndex);
   charon.Acess(true);
  }

 }

 public void LoadData(GameData data)
 {
  if (data.levelsUnlocked.Contains(levelIndex))
  {
   unlocked = true;
  }
  
  CheckUnlock();
 }

 public void SaveData(GameData data)
 {
  // Removing before adding keeps one entry per save, and a sign that is still locked leaves none;
  // LoadData sets unlocked for a listed level, so a loaded unlock is kept.
  if (data.levelsUnlocked.Contains(levelIndex))
  {
   data.levelsUnlocked.Remove(levelIndex);
  }

  if (unlocked)
  {
   data.levelsUnlocked.Add(levelIndex);
  }
 }
}
