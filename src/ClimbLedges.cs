/*
 * On each jump press, looks for a climbable ledge and calls the player's jump when it finds one.
 * Climb probes from orientation, then startPos_transform, then cam_pos, and stops at the first
 * success. A ledge is a wall straight ahead with a surface on top of it. The first wall hit shows
 * a notification once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClimbLedges : MonoBehaviour, IInputBinds
{
    [SerializeField] private Transform startPos_transform, orientation, cam_pos;
    [SerializeField] private Notifications not;
    /// <summary>
    /// Set after the first wall hit, so the notification shows only once for each component
    /// instance.
    /// </summary>
    bool tipped;
    private void Climb()
    {
        if(!FindEdge(orientation, 1))
            if(!FindEdge(startPos_transform, 1))
                FindEdge(cam_pos, 1);
    }

    private bool FindEdge(Transform source_transform, float height)
    {
        // Wall probe: a 1-unit ray along the source's forward axis.
        if(Physics.Raycast(source_transform.position, source_transform.transform.forward, out RaycastHit edge_hit,1))
        {
            Debug.DrawRay(source_transform.position, source_transform.transform.forward, Color.green,2);            
            if(!tipped)
            {
                not.Notificate();
                tipped = true;
            }

            // The second ray starts 0.6 units past the wall hit point and height*2 above it (2
            // units when height is 1). It casts 2 units down, so it finds only a top surface
            // between the hit point's level and 2 units above it.
            if(Physics.Raycast(edge_hit.point + source_transform.transform.forward * 0.6f + Vector3.up * (height * 2),Vector3.down, out RaycastHit edge_hit_2,2))
            {
                Debug.DrawRay(edge_hit.point + source_transform.transform.forward * 0.6f + Vector3.up * (height * 2),Vector3.down, Color.red,2);
                MasterpieceSingletons.main.playerManager.playerMovement.Jump(true);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        return false;
    }
    /// <summary>
    /// Moves this object from startPos_transform's position to targetPos over duration seconds. It
    /// then snaps exactly to targetPos, because the last frame's fraction stops short of 1.
    /// </summary>
    IEnumerator LerpClimb(Vector3 targetPos, float duration)
    {
        float time = 0;
        Vector3 startPos = startPos_transform.position;

        while(time < duration)
        {
            transform.position = Vector3.Lerp(startPos, targetPos, time/duration);
            time += Time.deltaTime;
            yield return null;
        }

        transform.position = targetPos;
    }
    public void RefreshBinds(PlayerControlls controlls)
    {
        // Each call adds another lambda handler, so Climb runs once per subscription made.
        controlls.Player.Jump.performed += x => Climb();
    }
}
