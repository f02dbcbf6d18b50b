/*
 * A door that toggles open and closed through an animator bool when the player interacts. A locked
 * door either refuses or, if unlockable and the inventory holds the key item id, unlocks and opens
 * in the same interaction. Door_Use is the one path that changes the door's state: it plays a
 * random sound for small doors, restarts the autoclose timer that Update counts down, and can
 * report each change to a quest script. Only the unlocked flag is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class Door : MonoBehaviour, IInteractable, IDataPersistance
{
    private bool closed = true;
    [SerializeField] private bool bigDoor;

    [SerializeField] private bool interactable = true;

    [SerializeField] private bool autoclose;
    [SerializeField] private float closeTimer;
    private float timer;

    public bool locked;
    [SerializeField] private Animator anim;

    [Header("Quest")]
    [SerializeField] private bool questProgress_open;
    [SerializeField] private MonoBehaviour questScript;
    private IQuestLogic quest_logic;

    [Header("Unlockable")]
    [SerializeField] private bool unlockable;
    [SerializeField] private string keyName;
    [SerializeField] private int key_itemID;

    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    public bool Interactable()
    {
        return interactable;
    }

    public void Interact()
    {
        if (!interactable)
        {
            return;
        }

        if (locked)
        {
            if (!unlockable)//locked and not unlockable
            {
                MasterpieceSingletons.main.gameManager.BriefNotification("Locked!", 2);
                return;
            }
            else//locked, unlockable and inventory has key
            {
                // Only HasItem is called here. Unlocking clears locked, and SaveData then records
                // it.
                if (MasterpieceSingletons.main.inventory.HasItem(key_itemID))
                {
                    MasterpieceSingletons.main.gameManager.BriefNotification("Unlocked!", 2);
                    locked = false;
                }
                else//not has key
                {
                    MasterpieceSingletons.main.gameManager.BriefNotification("Need " + keyName + " to unlock these doors", 2);
                    return;
                }
            }
        }

        // Passes closed as open, so a closed door opens and an open door closes.
        Door_Use(closed);
    }

    private void Update()
    {
        // Closed doors skip the countdown. After the automatic close, timer stays at or below zero
        // until the next opening sets it to closeTimer.
        if (timer >= 0 && autoclose && !closed)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                Door_Use(false);
            }
        }
    }

    public virtual void Door_Use(bool open)
    {
        // Opening a door that is already open does nothing: no sound, no timer reset and no quest
        // progress. Closing a door that is already closed still runs.
        if (!closed && open)//one time close
        {
            return;
        }
        closed = !open;
        anim.SetBool("open", open);

        if (open)
        {
            if (!bigDoor)
            {
                // The integer Range(1, 4) excludes 4, so door_open1 to door_open3 are used. Big
                // doors play no sound here.
                MasterpieceSingletons.main.audioManager.Play3D("door_open" + Random.Range(1, 4), transform.position);
            }
        }
        else
        {
            if (!bigDoor)
            {
                // Close sounds use the same picks, door_close1 to door_close3.
                MasterpieceSingletons.main.audioManager.Play3D("door_close" + Random.Range(1, 4), transform.position);
            }
        }

        if (autoclose && !closed)
        {
            timer = closeTimer;
        }

        if (questProgress_open)
        {
            // The quest interface is fetched from questScript's game object on first use and then
            // cached.
            if (quest_logic == null)
            {
                quest_logic = questScript.GetComponent<IQuestLogic>();
            }
            quest_logic.ProgressQuest(open);
        }
    }

    //---------save-------------
    public void LoadData(GameData data)
    {
        if (data.unlocked_doors.Contains(id))
        {
            locked = false;
        }
    }

    public void SaveData(GameData data)
    {
        // Removing every time and re-adding only when unlocked keeps one entry per id and drops
        // doors that were locked again.
        if (data.unlocked_doors.Contains(id))
        {
            data.unlocked_doors.Remove(id);
        }

        if (!locked)
        {
            data.unlocked_doors.Add(id);
        }
    }
}
