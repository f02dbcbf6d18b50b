/// <summary>
/// Something a "Lighter" lights up.
/// </summary>
public interface ILightable
{
    void LightUp();
}
