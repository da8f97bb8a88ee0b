// Plain stand-in for DOTween (DG.Tweening): tweens advance with the engine's frames, reach their end
// value at their duration and then call OnComplete; one whose target is destroyed stops silently.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutSine,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal Action<Vector3> set;
        internal Vector3 start;
        internal Vector3 end;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        /// <summary>
        /// Left unset it is Linear, the first member, so a tween without SetEase runs linearly
        /// here, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal Action onComplete;

        public Tweener SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>-1 loops forever.</summary>
        public Tweener SetLoops(int count)
        {
            loops = count;
            return this;
        }

        /// <summary>Starts at the given value and tweens back to the one the target had.</summary>
        public Tweener From()
        {
            Vector3 given = end;
            end = start;
            start = given;
            set(start);
            return this;
        }

        internal bool Advance(float dt)
        {
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1f);
            float k = ease == Ease.Linear ? t
                : ease == Ease.OutSine ? (float)Math.Sin(t * Math.PI / 2)
                : (float)(1 - Math.Cos(t * Math.PI)) / 2;
            set(Vector3.Lerp(start, end, k));
            if (t < 1) return false;
            if (loops == -1 || --loops > 0)
            {
                elapsed = 0;
                return false;
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var tween = new Tweener { target = target, set = set, start = get(), end = end, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tweener tween in tweens.ToList())
            {
                if (!tweens.Contains(tween)) continue;
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.Advance(dt)) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, end, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => new Vector3(t.localScale.x, 0, 0),
                v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), new Vector3(end, 0, 0), duration);
        }

        public static Tweener DOScaleY(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => new Vector3(t.localScale.y, 0, 0),
                v => t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z), new Vector3(end, 0, 0), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Sets the world eulerAngles and ignores mode here, whereas DOTween's DOLocalRotate
            // tweens the local rotation and follows the RotateMode.
            return DOTween.To(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration);
        }

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration)
        {
            return DOTween.To(r, () => new Vector3(r.color.a, 0, 0),
                v => r.color = new Color(r.color.r, r.color.g, r.color.b, v.x), new Vector3(end, 0, 0), duration);
        }
    }
}
