// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening): a tween set up in the inspector, made on Awake.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Rotate,
            LocalRotate,
            Scale,
            Color,
            Fade,
            PunchPosition,
            PunchRotation,
            PunchScale,
            ShakePosition,
            ShakeRotation,
            ShakeScale
        }

        public AnimationType animationType = AnimationType.None;
        public Component target;
        public bool isActive = true;
        public bool autoGenerate = true;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool isRelative;
        public bool isIndependentUpdate;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public float endValueFloat;
        public Vector3 endValueV3;
        public UnityEngine.Color endValueColor = UnityEngine.Color.white;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        // Vibrato of punches and shakes, elasticity of punches.
        public int optionalInt0 = 10;
        public float optionalFloat0 = 1f;

        [NonSerialized] public Tween tween;

        void Awake()
        {
            if (isActive && autoGenerate)
            {
                CreateTween();
            }
        }

        void OnDestroy()
        {
            tween.Kill();
            tween = null;
        }

        public void CreateTween()
        {
            tween.Kill();
            Transform tr = target != null ? target.transform : transform;
            Vector3 v = endValueV3;
            switch (animationType)
            {
                case AnimationType.Move:
                    tween = tr.DOMove(isRelative ? tr.position + v : v, duration);
                    break;
                case AnimationType.LocalMove:
                    tween = tr.DOLocalMove(isRelative ? tr.localPosition + v : v, duration);
                    break;
                case AnimationType.Rotate:
                    tween = tr.DORotate(isRelative ? tr.eulerAngles + v : v, duration, optionalRotationMode);
                    break;
                case AnimationType.LocalRotate:
                    tween = tr.DOLocalRotate(isRelative ? tr.localEulerAngles + v : v, duration, optionalRotationMode);
                    break;
                case AnimationType.Scale:
                    tween = tr.DOScale(isRelative ? tr.localScale + v : v, duration);
                    break;
                case AnimationType.Color:
                case AnimationType.Fade:
                    tween = GraphicTween(tr);
                    break;
                case AnimationType.PunchPosition:
                    tween = ShortcutExtensions.Punch(tr, () => tr.localPosition, p => tr.localPosition = p, v, duration, optionalInt0, optionalFloat0);
                    break;
                case AnimationType.PunchRotation:
                    tween = ShortcutExtensions.Punch(tr, () => tr.localEulerAngles, p => tr.localEulerAngles = p, v, duration, optionalInt0, optionalFloat0);
                    break;
                case AnimationType.PunchScale:
                    tween = ShortcutExtensions.Punch(tr, () => tr.localScale, p => tr.localScale = p, v, duration, optionalInt0, optionalFloat0);
                    break;
                case AnimationType.ShakePosition:
                    // optionalFloat0 is not passed to shakes here, so their randomness can't be
                    // set, unlike DOTween Pro, which uses that field as the shake's randomness.
                    tween = ShortcutExtensions.Shake(tr, () => tr.localPosition, p => tr.localPosition = p, duration, v, optionalInt0, true);
                    break;
                case AnimationType.ShakeRotation:
                    tween = ShortcutExtensions.Shake(tr, () => tr.localEulerAngles, p => tr.localEulerAngles = p, duration, v, optionalInt0, true);
                    break;
                case AnimationType.ShakeScale:
                    tween = ShortcutExtensions.Shake(tr, () => tr.localScale, p => tr.localScale = p, duration, v, optionalInt0, true);
                    break;
            }
            if (tween == null)
            {
                return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (!string.IsNullOrEmpty(id))
            {
                tween.SetId(id);
            }
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        Tween GraphicTween(Transform tr)
        {
            CanvasGroup group = target as CanvasGroup ?? tr.GetComponent<CanvasGroup>();
            if (animationType == AnimationType.Fade && group != null)
            {
                return group.DOFade(endValueFloat, duration);
            }
            Graphic graphic = target as Graphic ?? tr.GetComponent<Graphic>();
            if (graphic != null)
            {
                return animationType == AnimationType.Fade ? graphic.DOFade(endValueFloat, duration) : graphic.DOColor(endValueColor, duration);
            }
            Renderer renderer = target as Renderer ?? tr.GetComponent<Renderer>();
            // A Color animation on an object that has only a Renderer makes no tween in this stub,
            // while DOTween Pro tweens the material's color. A SpriteRenderer is also handled here
            // through its material, whereas DOTween Pro tweens the SpriteRenderer's own color.
            if (renderer != null && animationType == AnimationType.Fade)
            {
                return renderer.material.DOFade(endValueFloat, duration);
            }
            return null;
        }

        public void DOPlay()
        {
            tween.Play();
        }

        public void DOPause()
        {
            tween.Pause();
        }

        public void DOComplete()
        {
            tween.Complete();
        }
    }
}
