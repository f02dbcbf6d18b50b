/// <summary>
/// One slot of the viewmodel's weapons.
/// </summary>
[System.Serializable]
public class Weapon
{
    public string name;
    public bool obtained;
    public float attackCooldown;
}
