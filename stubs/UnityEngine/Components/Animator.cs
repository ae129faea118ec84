// Stand-in for the Unity engine's Animator, RuntimeAnimatorController, AnimationClip and IK types (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    // Keeps its parameters and layer weights. No state machine runs, so parameters never move it
    // to another state and triggers stay set. No state is played, so a layer has no clip info.
    public class Animator : Behaviour
    {
        public bool applyRootMotion;

        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimationClip> m_States = new Dictionary<int, AnimationClip>();

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => m_Bools[name] = true;

        // The base layer weighs 1, the others 0 until set.
        public float GetLayerWeight(int layerIndex)
        {
            return m_LayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_LayerWeights[layerIndex] = weight;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (m_States.TryGetValue(layerIndex, out AnimationClip clip))
            {
                return new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
            }
            return new AnimatorClipInfo[0];
        }

        // Inverse kinematics has nothing to pose.
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
        }
    }
}
