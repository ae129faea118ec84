using UnityEngine;

/// <summary>
/// Pulls the hands toward rightHandObj and leftHandObj in the animator's IK pass, each by its own
/// position and rotation amount; the animation controllers tween the amounts between 0 and 1.
/// </summary>
[RequireComponent(typeof(Animator))]
public class IKControl : MonoBehaviour
{
    public Transform rightHandObj;
    public Transform leftHandObj;

    [Range(0f, 1f)] public float ikRightHandPositionAmount;
    [Range(0f, 1f)] public float ikRightHandRotationAmount;
    [Range(0f, 1f)] public float ikLeftHandPositionAmount;
    [Range(0f, 1f)] public float ikLeftHandRotationAmount;

    void OnAnimatorIK(int layerIndex)
    {
        Animator animator = GetComponent<Animator>();
        SetHand(animator, AvatarIKGoal.RightHand, rightHandObj, ikRightHandPositionAmount, ikRightHandRotationAmount);
        SetHand(animator, AvatarIKGoal.LeftHand, leftHandObj, ikLeftHandPositionAmount, ikLeftHandRotationAmount);
    }

    /// <summary>
    /// A hand without a target is left to the animation.
    /// </summary>
    void SetHand(Animator animator, AvatarIKGoal goal, Transform target, float positionAmount, float rotationAmount)
    {
        if (target == null)
        {
            animator.SetIKPositionWeight(goal, 0);
            animator.SetIKRotationWeight(goal, 0);
            return;
        }

        animator.SetIKPositionWeight(goal, positionAmount);
        animator.SetIKRotationWeight(goal, rotationAmount);
        animator.SetIKPosition(goal, target.position);
        animator.SetIKRotation(goal, target.rotation);
    }
}
