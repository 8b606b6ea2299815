// Stand-in for DOTween's shortcut extensions (DG.Tweening): tweens on a Transform's position and scale and on a SpriteRenderer's color.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Kills the target's tweens (complete = false: left where they are, no OnComplete).
        public static int DOKill(this Component target, bool complete = false)
        {
            // The complete argument is ignored in this stub, which only kills. In DOTween,
            // complete = true first sends the tweens to their end and fires their OnComplete.
            return DOTween.Kill(target);
        }

        /// <summary>
        /// In this stub, snapping is ignored here and in every other shortcut that takes it.
        /// DOTween rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Move(target, duration, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue);
        }

        /// <summary>
        /// Moves to endValue while hopping numJumps times, each hop jumpPower high on y.
        /// </summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Tweener jump = new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    Vector3 v = start + (endValue - start) * p;
                    if (p < 1f)
                        v.y += jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * p));
                    target.localPosition = v;
                };
            });
            Sequence sequence = DOTween.Sequence();
            sequence.Add(jump);
            return sequence;
        }

        /// <summary>
        /// Swings the scale by punch, fading over the duration, and ends on the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // In this stub, elasticity is ignored. In DOTween it sets how far the punch swings
            // back past the start value when it bounces.
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p =>
                {
                    float swing = p < 1f ? (1f - p) * (float)Math.Sin(Math.PI * vibrato * p) : 0f;
                    target.localScale = start + punch * swing;
                };
            }));
        }

        /// <summary>
        /// Shakes the local position around its start by up to strength, vibrato times, and ends on
        /// the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // In this stub, randomness is ignored: the offset circles in the x-y plane at a fixed
            // pace. DOTween shakes in randomized directions instead.
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    float size = p < 1f ? strength * (fadeOut ? 1f - p : 1f) : 0f;
                    double angle = 2.0 * Math.PI * vibrato * p;
                    target.localPosition = start + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0f) * size;
                };
            }));
        }

        private static Tweener Move(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                return p => set(start + (endValue - start) * p);
            }));
        }

        private static Tweener Move(Transform target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float start = get();
                return p => set(start + (endValue - start) * p);
            }));
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Color start = target.color;
                return p => target.color = new Color(
                    start.r + (endValue.r - start.r) * p,
                    start.g + (endValue.g - start.g) * p,
                    start.b + (endValue.b - start.b) * p,
                    start.a + (endValue.a - start.a) * p);
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }
}
