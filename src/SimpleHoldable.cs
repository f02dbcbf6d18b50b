/*
 * Marks an object as holdable; isHoldable returns true every time.
 */
using UnityEngine;

public class SimpleHoldable : MonoBehaviour, IHoldable
{
    public bool isHoldable() 
    {
        return true;
    }
}
