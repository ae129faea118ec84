// Stand-in for the first-person controller kit's GrabLedgeMovement component (global).

public class GrabLedgeMovement : MovementType
{
    public GrabLedgeMovement()
    {
        changeTo = Status.grabbedLedge;
    }
}
