// Stand-in for the ground fitter kit's FAnimationClips helper (FIMSpace.Basics).
using System.Collections.Generic;
using UnityEngine;

namespace FIMSpace.Basics
{
    /// <summary>
    /// Named clips of an animator. Keeps the clip last crossfaded to; no clip plays.
    /// </summary>
    public class FAnimationClips
    {
        readonly Animator animator;
        public string currentClip;
        readonly List<string> clips = new List<string>();

        public FAnimationClips(Animator animator)
        {
            this.animator = animator;
        }

        public void AddClip(string clipName, bool exactClipName)
        {
            if (!clips.Contains(clipName))
                clips.Add(clipName);
        }

        /// <summary>
        /// Only a clip added before counts.
        /// </summary>
        public void CrossFade(string clipName, float transitionTime)
        {
            if (clips.Contains(clipName))
                currentClip = clipName;
        }
    }
}
