/*
 * When this rigidbody enters a solid collider faster than 5 units per second, it spawns an impact
 * particle at the nearest contact point, damages anything damageable there and pushes any
 * rigidbody away. Above 15 it also fires a camera animation trigger, if an animator is set.
 */
using UnityEngine;

public class BumpImpact : MonoBehaviour
{
    [SerializeField] private Rigidbody rb;
    [SerializeField] private Animator camAnim;

    private void OnTriggerEnter(Collider other)
    {
        if (rb.velocity.magnitude > 5 && !other.isTrigger)
        {
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("bumpImpact", other.ClosestPoint(transform.position), new RaycastHit(), false);

            if (camAnim != null)
            {
                if (rb.velocity.magnitude > 15)
                {
                    camAnim.SetTrigger("Down");
                }
            }
          
            other.TryGetComponent(out IDamageable damageable);
            if (damageable != null)
            {
                // Damage grows with speed: at 10 units per second it deals 25.
                damageable.Damage(rb.velocity.magnitude * 2.5f);
            }

            other.TryGetComponent(out Rigidbody otherRb);
            if (otherRb != null)
            {
                // The direction is not normalized, so the impulse equals distance times speed
                // times 0.3.
                Vector3 direction = other.transform.position - transform.position;
                otherRb.AddForce(direction * rb.velocity.magnitude * 0.3f, ForceMode.Impulse);
            }
        }
    }
}
