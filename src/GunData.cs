/*
 * ScriptableObject asset of gun tuning values, created from the Weapon/Gun asset menu and read by
 * Gun.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Weapon/Gun", fileName = "Gun")]
public class GunData : ScriptableObject
{
    [Header("Info")]
    public new string name;

    [Header("Shooting")]
    public float damage;
    public float maxDistance;
    public float inacuracyDistance;

    [Header("Reloading")]
    public int currentAmmo;
    public int maxAmmo;
    public int magSize;
    /// <summary>
    /// Shots per minute; Gun waits 60/fireRate seconds between shots.
    /// </summary>
    public float fireRate;
    public float reloadTime;
    public bool reloading;

    [Header("Impact")]
    public float impactForce;
}
