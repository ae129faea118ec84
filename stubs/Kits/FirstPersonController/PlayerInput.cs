// Stand-in for the first-person controller kit's PlayerInput component (global).
using UnityEngine;

/// <summary>
/// Reads the movement keys each frame: the horizontal and vertical axes, a held run key and a
/// crouch key that counts only in the frame it is pressed.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public KeyCode runKey = KeyCode.LeftShift;
    public KeyCode crouchKey = KeyCode.C;

    [HideInInspector]
    public Vector2 input;
    [HideInInspector]
    public bool run;
    [HideInInspector]
    public bool crouch;

    void Update()
    {
        input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Diagonals are not faster than straight moves.
        if (input.sqrMagnitude > 1f)
            input = input.normalized;
        run = Input.GetKey(runKey);
        crouch = Input.GetKeyDown(crouchKey);
    }
}
