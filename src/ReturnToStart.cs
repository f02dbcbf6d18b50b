/*
 * Moves anything entering this trigger to world point (0, 50, 0).
 */
using UnityEngine;

public class ReturnToStart : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        other.transform.position = new Vector3(0, 50, 0);
    }
}
