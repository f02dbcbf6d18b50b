/*
 * Each frame, this object turns toward the player, whose transform is fetched from the player
 * manager until it is set. With y on, it turns around the vertical axis, adjusted by offset, using
 * Slerp. The x, z and default branches all do the same full turn toward the player, at up to 20
 * degrees per second.
 */
using TMPro;
using UnityEngine;

public class RotateToPlayer : MonoBehaviour
{
    Transform player;
    [SerializeField] private bool x, y, z;
    [SerializeField] private float offset;
    // Update is called once per frame
    void Update()
    {
        if (player!=null)
        {
            Quaternion LookAt = Quaternion.LookRotation(player.position - this.transform.position);
            if (y)
            {
                Vector3 objectToPlayer = player.position - this.transform.position;
                objectToPlayer.y = 0;
                // Height is zeroed and then offset is added to z and y: a direction of (3, 5, 4)
                // with offset 1 becomes (3, 1, 5).
                objectToPlayer.z += offset;
                objectToPlayer.y += offset;
                Quaternion targetRotation = Quaternion.LookRotation(objectToPlayer);
                // Slerp covers 20 times deltaTime of the remaining angle each frame, about a third
                // at 60 frames per second, so it eases in instead of turning at a fixed speed.
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, 20 * Time.deltaTime);
            }
            else if (z)
            {
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation,LookAt,20*Time.deltaTime);
            }
            else if (x)
            {
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, LookAt, 20 * Time.deltaTime);
            }
            else
            {
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation,LookAt, 20 * Time.deltaTime);
            }
        }
        else
        {
            // The frame that fetches the player does not rotate; turning starts on the next frame.
            player = MasterpieceSingletons.main.playerManager.player.transform;
        }
        
    }
}
