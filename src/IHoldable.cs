/// <summary>
/// Something the player can pick up and carry; HoldObjects asks before picking it up.
/// </summary>
public interface IHoldable
{
    bool isHoldable();
}
