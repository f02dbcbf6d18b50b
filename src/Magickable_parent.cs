/*
 * Both IMagical calls pass on to the IMagical found on the GameObject of the referenced script.
 */
using UnityEngine;

public class Magickable_parent : MonoBehaviour, IMagical
{
    [SerializeField] private MonoBehaviour parent_script;
    public void MagicHint()
    {
        parent_script.GetComponent<IMagical>().MagicHint();
    }

    public void Witching()
    {
        parent_script.GetComponent<IMagical>().Witching();
    }
}
