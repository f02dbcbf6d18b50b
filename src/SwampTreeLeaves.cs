/*
 * Leaves that pass a spell on to the SwampTrees component in their parents, caching it on first
 * use, and play their own hint particle.
 */
using UnityEngine;
using NaughtyAttributes;

public class SwampTreeLeaves : MonoBehaviour, IMagical
{
    [SerializeField] private SwampTrees swampTrees;
    [SerializeField] private ParticleSystem hintPart;

    public void Witching()
    {
        if (swampTrees == null)
        {
            swampTrees = GetComponentInParent<SwampTrees>();
        }
        swampTrees?.Witching();
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }
}
