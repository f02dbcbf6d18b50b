/// <summary>
/// Something the player uses with the hold button: HoldObjects' ray calls Interact, and shows the
/// hand crosshair while Interactable is true.
/// </summary>
public interface IInteractable
{
    void Interact();
    bool Interactable();
}
