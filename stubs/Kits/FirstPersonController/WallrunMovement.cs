// Stand-in for the first-person controller kit's WallrunMovement component (global).
using UnityEngine;

public class WallrunMovement : MovementType
{
    public WallrunMovement()
    {
        changeTo = Status.wallRunning;
    }

    /// <summary>
    /// The side of the wall being run along: -1 left, 1 right, 0 none.
    /// </summary>
    [HideInInspector]
    public int wallDir;

    public int getWallDir()
    {
        return wallDir;
    }
}
