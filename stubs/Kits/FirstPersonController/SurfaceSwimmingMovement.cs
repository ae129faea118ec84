// Stand-in for the first-person controller kit's SurfaceSwimmingMovement component (global).

public class SurfaceSwimmingMovement : MovementType
{
    public SurfaceSwimmingMovement()
    {
        changeTo = Status.surfaceSwimming;
    }
}
