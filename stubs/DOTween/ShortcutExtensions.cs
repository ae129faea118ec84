// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO* tweens of Transform, Material, CanvasGroup and UI graphics.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Float(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tweener t = new ValueTweener<float>(getter, setter, endValue, duration, TweenMath.Lerp);
            t.target = target;
            return DOTween.Register(t);
        }

        static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = new ValueTweener<Vector3>(getter, setter, endValue, duration, TweenMath.Lerp);
            t.target = target;
            return DOTween.Register(t);
        }

        static Tweener Colour(object target, Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            Tweener t = new ValueTweener<Color>(getter, setter, endValue, duration, TweenMath.Lerp);
            t.target = target;
            return DOTween.Register(t);
        }

        static Tweener Rotation(object target, Func<Quaternion> getter, Action<Quaternion> setter, Func<Quaternion, Quaternion> endFromStart, float duration)
        {
            Tweener t = new ValueTweener<Quaternion>(getter, setter, Quaternion.identity, duration, TweenMath.Slerp, endFromStart);
            t.target = target;
            return DOTween.Register(t);
        }

        static Tweener Alpha(object target, Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return Float(target, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // This stub ignores snapping, here and in the other moves, the punch and the shake
            // below, so values are never rounded to whole numbers as DOTween does when snapping is
            // true.
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            }
            return Rotation(target, () => target.rotation, q => target.rotation = q, start => Quaternion.Euler(endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            }
            return Rotation(target, () => target.localRotation, q => target.localRotation = q, start => Quaternion.Euler(endValue), duration);
        }

        // Turns the transform's forward axis toward a world point (read when the tween starts).
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            // Only AxisConstraint.Y is honoured in this stub, by flattening the direction before
            // LookRotation. Any other constraint is ignored here, while DOTween also constrains
            // rotation to the X or Z axis.
            return Rotation(target, () => target.rotation, q => target.rotation = q, start =>
            {
                Vector3 dir = towards - target.position;
                if (axisConstraint == AxisConstraint.Y)
                {
                    dir.y = 0f;
                }
                return dir == Vector3.zero ? start : Quaternion.LookRotation(dir, up ?? Vector3.up);
            }, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // This stub ignores randomness: each offset is drawn independently on every axis
            // within strength. In DOTween, randomness sets how far each shake's direction may
            // vary.
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, fadeOut);
        }

        internal static Tweener Punch(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Tweener t = new ValueTweener<Vector3>(getter, setter, punch, duration, (start, p, f) => TweenMath.Punch(start, p, f, vibrato, elasticity));
            t.target = target;
            return DOTween.Register(t);
        }

        // A shake: random offsets within strength, `vibrato` of them over the tween, shrinking
        // when fadeOut; it ends where it started.
        internal static Tweener Shake(object target, Func<Vector3> getter, Action<Vector3> setter, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int n = Math.Max(vibrato, 1) + 1;
            Vector3[] offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float size = fadeOut ? 1f - (float)i / n : 1f;
                offsets[i] = new Vector3(
                    UnityEngine.Random.Range(-1f, 1f) * strength.x,
                    UnityEngine.Random.Range(-1f, 1f) * strength.y,
                    UnityEngine.Random.Range(-1f, 1f) * strength.z) * size;
            }
            Tweener t = new ValueTweener<Vector3>(getter, setter, strength, duration, (start, s, f) =>
            {
                if (f <= 0f || f >= 1f)
                {
                    return start;
                }
                float at = f * n;
                int i = Math.Min((int)at, n - 1);
                return start + TweenMath.Lerp(offsets[i], offsets[i + 1], at - i);
            });
            t.target = target;
            return DOTween.Register(t);
        }

        // Material, CanvasGroup and UI graphics

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Colour(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }

        // Kills the tweens started on this component; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
