/// <summary>
/// A script that subscribes its handlers to the input actions. SettingsManager calls RefreshBinds
/// with each new PlayerControlls instance, so handlers are subscribed again to the new actions.
/// </summary>
public interface IInputBinds
{
    void RefreshBinds(PlayerControlls controlls);
}
