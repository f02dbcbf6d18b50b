/*
 * A pickup that, unless marked notInventoryItem, handles interaction in one step: it unlocks a
 * linked door, plays a grab particle and sound, shows a notification with the item description,
 * adds its item asset to the inventory and destroys itself. Each time it is enabled it starts a 10
 * second window during which isHoldable returns true and its particle is kept off; when the window
 * ends, the particle starts once. Items marked notInventoryItem ignore interaction and are always
 * holdable.
 */
using NaughtyAttributes;
using UnityEngine;

public class SpecialItem : MonoBehaviour, IHoldable, IInteractable
{
    public bool notInventoryItem;
    private float cooldown;

    private bool play;
    [SerializeField] private ParticleSystem part;

    [SerializeField] private GameObject door;
    [SerializeField] private TheItem theItem;

    [Header("Notification")]
    [TextArea(5, 10)]
    [SerializeField] private string text;

    public bool Interactable()
    {
        return true;
    }

    public void Interact()
    {
        if (!notInventoryItem)//inventory item
        {
            // The integer Range(1, 4) picks item_grab1 to item_grab3.
            int variant = Random.Range(1, 4);
            if (door != null)
            {
                // Clearing locked only unlocks the door: the player still has to open it, and Door
                // then saves it as unlocked.
                door.GetComponent<Door>().locked = false;//open door if exist
            }
            
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("coin_take", transform.position, new RaycastHit(), false);
            MasterpieceSingletons.main.audioManager.Play("item_grab" + variant);

            //notification
            Notification notification = new Notification();
            notification.text = theItem.itemDescription;
            notification.color = Color.white;
            MasterpieceSingletons.main.gameManager.Notification(notification);
            MasterpieceSingletons.main.gameManager.StartNotSequence();

            MasterpieceSingletons.main.inventory.Add(theItem);
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        

        if (!notInventoryItem)
        {
            if (cooldown >= 0)//cooldoen
            {
                // Stop runs on every frame of the window, so the particle stays off whatever
                // started it.
                part.Stop();
                cooldown -= Time.deltaTime;

                if (!play && cooldown <= 0)
                {
                    part.Play();
                    play = true;
                }
            }
        }
    }

    public bool isHoldable()
    {
        if (!notInventoryItem)
        {
            if (cooldown > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    private void OnEnable()
    {
        if (!notInventoryItem)
        {
            // Re-enabling the item restarts the full 10 second window.
            cooldown = 10;
            play = false;
        }
        
    }

}
