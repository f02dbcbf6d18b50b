/*
 * Plays the "BEEG" animation each time the object is enabled, and reports its holdable flag as its
 * holdability.
 */
using UnityEngine;

public class Bottle : MonoBehaviour, IHoldable
{
    public bool holdable = true;
    private void OnEnable()
    {
        gameObject.GetComponent<Animator>().Play("BEEG");
    }

    public bool isHoldable()
    {
        if (holdable) return true;
        else return false;
    }
}
