/*
 * References to the camera holder's light, damage particles and head-bob animator.
 */
using UnityEngine;

public class CameraHolderElements : MonoBehaviour
{
    public Light powerUpLight;
    public ParticleSystem damagePart;
    public Animator headBobAnimator;
}
