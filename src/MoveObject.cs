/*
 * Plays a rumble sound while the object moves and stops it when the object comes to rest, using
 * one of three sound variants chosen at Start.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    private int index;
    private Rigidbody rb;
    private bool done;

    private Vector3 lastPos;
    private Vector3 charMove;

    void Start()
    {
        lastPos = transform.position;
        rb = GetComponent<Rigidbody>();
        index = Random.Range(1, 4);
    }

    void Update()
    {
        // Checked once a frame, as each check moves lastPos.
        bool moving = IsObjectMoving(transform);
        if (moving && !done)
        {
            MasterpieceSingletons.main.audioManager.Play3D("stones_rumble" + index.ToString(), transform.position);
            done = true;
        }

        if (!moving && done) 
        {
            MasterpieceSingletons.main.audioManager.Stop("stones_rumble" + index.ToString());
            done = false;
        }
    }
    bool IsObjectMoving(Transform obj)
    {
        Vector3 movement = transform.position - lastPos;
        lastPos = transform.position;

        // The threshold is per frame: more than 0.1 units between two Update calls counts as
        // moving, i.e. above 6 units a second at 60 frames a second.
        if (movement.magnitude > 0.1)
        {
            return true;
        }    
        else
        {
            return false;
        }    
    }
}
