/*
 * Holds a renderer reference; entering its trigger has no effect.
 */
using UnityEngine;

public class LightBeam : MonoBehaviour
{
    [SerializeField] private MeshRenderer ren;
    private void OnTriggerEnter(Collider other)
    {
    }
}
