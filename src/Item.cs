/*
 * Makes a scene pickup that stays gone across saves. Interact hides the parent and sets collected.
 * SaveData records each collected pickup's id, and LoadData hides the parent again when its id is
 * already recorded.
 */
using System;
using UnityEngine;

public class Item : MonoBehaviour, IInteractable, IDataPersistance
{
    public TheItem theItem;
    [SerializeField] string id;

    [SerializeField] int itemIndex;
    [SerializeField] Animator anim;
    [SerializeField] bool collected;

    /// <summary>
    /// Each pickup needs its own id, because save data matches pickups by this string alone.
    /// </summary>
    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    public bool Interactable()
    {
        return true;
    }

    public void Interact()
    {
        if (collected) return;
        
        // Index 4 is treated as a coin and adds one coin instead of an item.
        if (itemIndex == 4)
        {
            MasterpieceSingletons.main.inventory.AddCoin(1);
            
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("coin_take", transform.position, default, false);
            
            MasterpieceSingletons.main.audioManager.Play("coin_pickup");
            
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // Any other item goes to the inventory, as its saved id hides it again on load.
            MasterpieceSingletons.main.inventory.Add(theItem);

            transform.parent.gameObject.SetActive(false);
        }

        // Both branches then play a random grab sound, item_grab1 to item_grab3.
        MasterpieceSingletons.main.audioManager.Play("item_grab"+UnityEngine.Random.Range(1, 4));

        collected = true;
    }

    public void LoadData(GameData data)
    {
        if (data.coinsCollected.Contains(id))
        {
            transform.parent.gameObject.SetActive(false);
            collected = true;
        }
    }

    public void SaveData(GameData data)
    {
        if (collected)
        {
            // Removing before adding keeps a single entry per id across repeated saves.
            if (data.coinsCollected.Contains(id))
            {
                data.coinsCollected.Remove(id);
            }

            data.coinsCollected.Add(id);
        }
        
    }
}
