using UnityEngine;

/// <summary>
/// Something that takes damage from weapons, impacts, triggers and fire.
/// </summary>
public interface IDamageable
{
    void Damage(float damage);
    void ImpactForce(Transform fpsCam, float force);
    void GunshotWound(RaycastHit hit, Transform source);
}
