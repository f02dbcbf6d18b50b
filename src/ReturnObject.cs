using UnityEngine;

/// <summary>
/// Meant for a pooled decal that was parented to an object being destroyed.
/// </summary>
public class ReturnObject : MonoBehaviour
{
    private void OnDestroy()
    {
        // If the provided object still has a parent, we want to detach this decal from the parent before returning it to the pool, so it doesn't stay attached to the object it was spawned on forever.
        if (transform.parent != null)
        {
            // Reset the parent of the decal to null (so it's not a child of the object it was spawned on anymore)
            transform.SetParent(null);

            // Deactivate the decal so it's ready to be used again when we get it from the pool
            gameObject.SetActive(false);
        }
    }
}
