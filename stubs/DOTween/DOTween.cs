// Stand-in for DOTween (DG.Tweening): the tween registry stepped by the engine's frame, DOTween.To, Kill, and the enums and delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.FrameTick += Update;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        // Runs once a frame, after Update; tweens created during this pass start next frame.
        static void Update()
        {
            Tween[] running = s_Tweens.ToArray();
            foreach (Tween t in running)
            {
                if (t.active)
                {
                    t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new ValueTweener<float>(() => getter(), v => setter(v), endValue, duration, TweenMath.Lerp));
        }

        // Kills the tweens whose target or id is the given object (or that tween itself) and
        // returns how many were killed.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.active && (t == targetOrId || Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        // Drops every tween without callbacks (the host calls it when it resets the world).
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in s_Tweens)
            {
                t.active = false;
            }
            s_Tweens.Clear();
        }
    }
}
