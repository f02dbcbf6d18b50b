using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    [SerializeField] float damage;
    IDamageable Id;

    private void OnTriggerEnter(Collider other)
    {
        // Only an IDamageable on the entering collider's own GameObject is found; the fixed damage
        // applies once per entry.
        Id = other.GetComponent<IDamageable>();
        if (Id!=null)
        {
            Id.Damage(damage);
        }

    }
}
