/// <summary>
/// Something the magic hands act on: Witching when the spell's ray hits it, MagicHint while the
/// crosshair rests on it.
/// </summary>
public interface IMagical
{
    void Witching();
    void MagicHint();
}
