/*
 * On the player's first entry, this starts a one-time sequence. It stops the gun in hand, the
 * player's movement and look, and zeroes the player's velocity. It then activates the sequence
 * object, calls FindPlayer on the Demeter component and plays a sound. After that, Update turns
 * the camera holder toward the Demeter object every frame. The done flag blocks re-entry and is
 * saved under this trigger's id in GameData.sequencesStarted. If a loaded save already contains
 * the id, the trigger object is deactivated.
 */
using System;
using UnityEngine;

public class EndTrigger : MonoBehaviour, IDataPersistance
{
    [SerializeField] private GameObject obj_demeter;
    [SerializeField] private Demeter demeter;
    private Camera mainCam;
    private GameObject camholder;
    private bool done;
    private bool watchingDemeter;
    [SerializeField] private GameObject demeter_sequence;

    /// <summary>
    /// Key for the saved state; each trigger needs its own value, generated from the context menu
    /// as a GUID.
    /// </summary>
    [SerializeField] string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void Start()
    {
        // The sequence object stays hidden until the trigger fires.
        demeter_sequence.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            RestrainPlayer();
            demeter_sequence.SetActive(true);
            demeter.FindPlayer();
            MasterpieceSingletons.main.audioManager.Play("pistalka");
            done = true;
        }
    }

    private void Update()
    {
        if (watchingDemeter)
        {
            Quaternion LookAt = Quaternion.LookRotation(obj_demeter.transform.position - camholder.transform.position);
            // RotateTowards turns at most 12 degrees per second, so turning 90 degrees to face
            // Demeter takes 7.5 seconds.
            camholder.transform.rotation = Quaternion.RotateTowards(camholder.transform.rotation, LookAt, 12 * Time.deltaTime);
        }
    }

    private void RestrainPlayer()
    {
        // The player components are looked up on each trigger; any of them may be missing, and
        // each use below is null-checked.
        PlayerMovementAdvanced player_move = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerMovementAdvanced>();
        PlayerLook player_look = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerLook>();
        mainCam = MasterpieceSingletons.main.playerManager.mainCamera;
        camholder = MasterpieceSingletons.main.playerManager.cameraHolder;
        Rigidbody player_rigid = MasterpieceSingletons.main.playerManager.player.GetComponent<Rigidbody>();
        

        // GetComponentInChildren returns only the first active Gun under the camera holder.
        Gun gunInHand = MasterpieceSingletons.main.playerManager.cameraHolder.GetComponentInChildren<Gun>();
        if (gunInHand != null)
        {
            gunInHand.StopActions();
            gunInHand.enabled = false;
        }
        if (player_rigid != null)
        {
            player_rigid.isKinematic = true;
            player_rigid.velocity = Vector3.zero;
            player_rigid.isKinematic = false;
        }
        if (player_move != null)
        {
            player_move.StopActions();

            player_move.enabled = false;
        }
        if (player_look!=null)
        {
            player_look.enabled = false;
        }
        watchingDemeter = true;
    }

    public void LoadData(GameData data)
    {
        // Deactivating the whole object also stops its trigger and Update, so a loaded sequence
        // does not replay.
        if (data.sequencesStarted.Contains(id))
        {
            this.gameObject.SetActive(false);
            done = true;
        }

    }

    public void SaveData(GameData data)
    {
        if (done)
        {
            // Removing before adding leaves a single copy of the id however often the game saves.
            if (data.sequencesStarted.Contains(id))
            {
                data.sequencesStarted.Remove(id);
            }
            data.sequencesStarted.Add(id);

        }
    }
}
