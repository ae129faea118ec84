// Stand-in for the first-person controller kit's VaultMovement component (global).

public class VaultMovement : MovementType
{
    public VaultMovement()
    {
        changeTo = Status.vaulting;
    }
}
