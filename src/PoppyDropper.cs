/*
 * When a collider tagged Bird enters, the poppy is activated and detached from its parent, so it
 * keeps its world position and no longer follows the parent.
 */
using UnityEngine;

public class PoppyDropper : MonoBehaviour
{
    [SerializeField] private GameObject poppy;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bird"))
        {
            poppy.SetActive(true);
            poppy.transform.parent = null;
        }
    }
}
