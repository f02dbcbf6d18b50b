/*
 * Teleports the object to a fixed point whenever it drops below y -50.
 */
using UnityEngine;

public class belowY : MonoBehaviour
{
    void Update()
    {
        if (transform.position.y < -50)
        {
            transform.position = new Vector3(-249.5268f, 10, -35.36155f);
        }
    }
}
