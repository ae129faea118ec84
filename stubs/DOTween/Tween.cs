// Stand-in for DOTween's Tween and Tweener (DG.Tweening): timing, delay, ease, loops and callbacks of one tween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public TweenCallback onKill;

        internal object target;
        internal object id;
        internal Ease ease = Ease.OutQuad;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool independentUpdate;
        internal bool autoKill = true;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        float delayElapsed;
        float position;

        // Reads the start values; runs when the tween first plays, after its delay.
        protected abstract void Startup();

        // Sets the target for an eased progress; loopIndex counts loops for Incremental.
        protected abstract void Apply(float eased, int loopIndex);

        bool TargetDestroyed()
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            return target is UnityEngine.Object && obj == null;
        }

        internal void Advance(float deltaTime)
        {
            if (!active || !playing || complete)
            {
                return;
            }
            if (TargetDestroyed())
            {
                DoKill(false);
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(position + deltaTime);
        }

        // Moves the tween to a time (loops included), renders it and fires its callbacks.
        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                if (!Guard(Startup))
                {
                    return;
                }
            }
            bool end = loops >= 0 && to >= duration * loops;
            position = end ? duration * loops : to;
            int loop;
            float t;
            if (end)
            {
                loop = Math.Max(loops - 1, 0);
                t = 1f;
            }
            else if (duration <= 0f)
            {
                loop = 0;
                t = 1f;
            }
            else
            {
                loop = (int)(position / duration);
                t = (position - loop * duration) / duration;
            }
            if (!Render(loop, t))
            {
                return;
            }
            Fire(onUpdate);
            if (end && active)
            {
                complete = true;
                playing = false;
                Fire(onComplete);
                if (autoKill)
                {
                    DoKill(false);
                }
            }
        }

        bool Render(int loop, float t)
        {
            float f = loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t;
            float eased = EaseCurve.Evaluate(ease, f);
            int index = loopType == LoopType.Incremental ? loop : 0;
            return Guard(() => Apply(eased, index));
        }

        // A tween whose target throws (a destroyed object) is killed, as DOTween's safe mode does.
        bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Tween killed: its target threw " + e.GetType().Name + ": " + e.Message);
                DoKill(false);
                return false;
            }
        }

        void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal void DoKill(bool completeFirst)
        {
            if (!active)
            {
                return;
            }
            if (completeFirst)
            {
                DoComplete();
                if (!active)
                {
                    return;
                }
            }
            active = false;
            playing = false;
            Fire(onKill);
        }

        // Tweens with infinite loops can't be completed, as in DOTween.
        internal void DoComplete()
        {
            if (!active || complete || loops < 0)
            {
                return;
            }
            Goto(duration * loops);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tween between two values of one type, read and written through a getter and setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> evaluate;
        readonly Func<T, T> endFromStart;
        T endValue;
        T startValue;

        // evaluate(start, end, progress) gives the value; progress may leave 0..1 (ease
        // overshoot, Incremental loops). endFromStart, if given, makes the end value from the
        // start value when the tween starts.
        public ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, Func<T, T> endFromStart = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
            this.endFromStart = endFromStart;
        }

        protected override void Startup()
        {
            startValue = getter();
            if (endFromStart != null)
            {
                endValue = endFromStart(startValue);
            }
        }

        protected override void Apply(float eased, int loopIndex)
        {
            setter(evaluate(startValue, endValue, eased + loopIndex));
        }
    }
}
