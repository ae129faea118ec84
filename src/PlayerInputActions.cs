/// <summary>
/// The player's input action set as the input actions asset generates it. The player reads its
/// input through PlayerInput, so this only follows the player's enabled state.
/// </summary>
public class PlayerInputActions
{
    public bool enabled { get; private set; }

    public void Enable()
    {
        enabled = true;
    }

    public void Disable()
    {
        enabled = false;
    }
}
