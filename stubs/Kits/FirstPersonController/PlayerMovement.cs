// Stand-in for the first-person controller kit's PlayerMovement component (global), with the
// game's skill fields that the component carries.
using System;
using UnityEngine;

/// <summary>
/// Moves the player's CharacterController from the input the PlayerController passes: relative to
/// the player's facing, at crouch, run or walk speed, with gravity while airborne.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    public float walkSpeed = 4f;
    public float runSpeed = 8f;
    public float crouchSpeed = 2f;
    public float gravity = 20f;

    [Header("Skills")]
    public Skill Connector;
    public Skill Connector2;
    public Skill Manager;
    public Skill Manager2;
    public Skill Fighter;
    public Skill Fighter2;
    public Skill Professional;
    public Skill Professional2;

    [HideInInspector]
    public CharacterController controller;
    [HideInInspector]
    public bool grounded;
    [HideInInspector]
    public Vector3 moveDirection;

    // Callbacks for a movement reset. Nothing in the game resets the movement, so they are only
    // kept.
    Action onReset;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    public void AddToReset(Action call)
    {
        onReset += call;
    }

    public void Move(Vector2 input, bool sprint, bool crouching)
    {
        // With this component or the CharacterController turned off, the player stays where a
        // tween puts it.
        if (!enabled || controller == null || !controller.enabled)
            return;
        float speed = crouching ? crouchSpeed : (sprint ? runSpeed : walkSpeed);
        Vector3 dir = transform.right * input.x + transform.forward * input.y;
        dir.y = 0f;
        if (dir.sqrMagnitude > 1f)
            dir.Normalize();
        moveDirection.x = dir.x * speed;
        moveDirection.z = dir.z * speed;
        // On the ground a small downward speed keeps contact; in the air gravity adds up.
        if (grounded)
            moveDirection.y = -1f;
        else
            moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
        grounded = controller.isGrounded;
        if (grounded && moveDirection.y < -1f)
            moveDirection.y = -1f;
    }
}
