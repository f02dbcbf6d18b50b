/*
 * When a Ring-tagged object enters, the configured notification goes to the game manager, its
 * notification sequence starts, and the ring is destroyed.
 */
using UnityEngine;

public class RingAchievement : MonoBehaviour
{
    [SerializeField] private Notification not;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ring"))
        {
            MasterpieceSingletons.main.gameManager.Notification(not);
            MasterpieceSingletons.main.gameManager.StartNotSequence();
            Destroy(other.gameObject);
        }
    }
}
