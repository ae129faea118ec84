// Stand-in for the first-person controller kit's MovementType base component (global).
using UnityEngine;

/// <summary>
/// A special movement on the player (wallrun, swim, vault, ledge grab or climb). On Start it
/// registers with the PlayerController beside it, which then calls Check every frame and Movement
/// every physics step while its status equals changeTo. The stand-in has no level geometry to
/// test, so Check never takes over and the default walking movement stays in charge.
/// </summary>
public class MovementType : MonoBehaviour
{
    public Status changeTo;

    protected PlayerController player;
    protected PlayerMovement movement;
    protected PlayerInput playerInput;

    protected virtual void Start()
    {
        player = GetComponent<PlayerController>();
        if (player != null)
            player.AddMovementType(this);
    }

    public virtual void SetPlayerComponents(PlayerMovement move, PlayerInput input)
    {
        movement = move;
        playerInput = input;
    }

    public virtual void Check(bool canInteract)
    {
    }

    public virtual void Movement()
    {
    }
}
