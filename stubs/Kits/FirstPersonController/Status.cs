// Stand-in for the first-person controller kit's Status enum (global).

/// <summary>
/// The player's movement state. The order is fixed: callers test (int)status against 1 and 5.
/// </summary>
public enum Status
{
    idle,
    walking,
    crouching,
    sprinting,
    sliding,
    climbingLadder,
    wallRunning,
    vaulting,
    grabbedLedge,
    climbingLedge,
    surfaceSwimming,
    underwaterSwimming
}
