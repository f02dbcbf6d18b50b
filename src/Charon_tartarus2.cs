using System.Collections;
using UnityEngine;

/// <summary>
/// Starts Charon_sequence once, the first time the player enters the trigger.
/// </summary>
public class Charon_tartarus2 : MonoBehaviour
{
    bool done;
    [SerializeField] Charon charon;
    Collider col;
    private void Start()
    {
        col = GetComponent<Collider>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // done keeps the sequence from starting again on later entries.
        if (other.CompareTag("Player") && !done)
        {
            StartCoroutine("Charon_sequence");
            done = true;
        }
    }

    /// <summary>
    /// Switches the trigger off, then Charon greets the player and opens his travel map.
    /// </summary>
    IEnumerator Charon_sequence()
    {
        col.enabled = false;
        yield return new WaitForSeconds(1f);
        charon.Interact();
    }
}
