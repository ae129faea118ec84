// Stand-in for the first-person controller kit's ClimbLedgeMovement component (global).

public class ClimbLedgeMovement : MovementType
{
    public ClimbLedgeMovement()
    {
        changeTo = Status.climbingLedge;
    }
}
