/*
 * Witching passes on to the linked plant; the hint plays the particle system unless it is already
 * emitting.
 */
using UnityEngine;

public class TreeLeaves : MonoBehaviour, IMagical
{
    [SerializeField] Plants plant;
    [SerializeField] private ParticleSystem hintPart;
    public void Witching()
    {
        plant.Witching();
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }
}
