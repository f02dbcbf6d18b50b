/*
 * Any entering collider whose own GameObject has an IDamageable component takes the fixed damage
 * amount, once per entry.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    [SerializeField] float damage;
    IDamageable damageable;

    private void OnTriggerEnter(Collider other)
    {
        damageable = other.GetComponent<IDamageable>();
        if (damageable!=null)
        {
            damageable.Damage(damage);
        }

    }
}
