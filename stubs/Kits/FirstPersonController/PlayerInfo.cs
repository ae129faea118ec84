// Stand-in for the first-person controller kit's PlayerInfo (global).

/// <summary>
/// The size of the player's capsule, taken from its CharacterController.
/// </summary>
public class PlayerInfo
{
    public float radius;
    public float height;
    public float halfheight;

    public PlayerInfo(float radius, float height)
    {
        this.radius = radius;
        this.height = height;
        halfheight = height / 2f;
    }
}
