/*
 * Non-kinematic rigidbodies entering the trigger get an impulse away from this object, scaled by
 * their unnormalized offset: a body 2 units away with force 15 gets 30.
 */
using UnityEngine;

public class RepelObject : MonoBehaviour
{
    [SerializeField] float force = 15;
    private Rigidbody rb;

    private void OnTriggerEnter(Collider other)
    {
        rb = other.GetComponent<Rigidbody>();
        if (rb!=null && !rb.isKinematic)
        {
            rb.AddForce(force * (rb.transform.position - this.transform.position),ForceMode.Impulse);
        }
    }
}
