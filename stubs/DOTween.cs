// Replacement for DOTween, not DOTween itself: tweens of scale, position and alpha with the members
// the game's scripts call, driven by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutExpo,
        OutBack
    }

    public delegate void TweenCallback();

    /// <summary>Waits its delay, then moves its value from start to end over its duration along its ease.</summary>
    public class Tweener
    {
        private readonly Component target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private Vector3 start, end;
        private float delay, elapsed;
        private bool started;
        /// <summary>
        /// Tweens here start Linear, unlike DOTween, whose default ease is OutQuad.
        /// </summary>
        private Ease ease = Ease.Linear;
        private TweenCallback onComplete;
        internal object id;
        internal bool killed;

        internal Tweener(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>Sets the end value at once and tweens back to the value the target had.</summary>
        public Tweener From()
        {
            Vector3 had = getter();
            setter(end);
            end = had;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Step(float dt)
        {
            if (target.destroyed)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                start = getter();
            }
            float t = duration > 0 ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            setter(start + (end - start) * Eased(t));
            if (t >= 1f)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    float s = 1.70158f, u = t - 1f;
                    return 1f + (s + 1f) * u * u * u + s * u * u;
                default:
                    return t;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>Stops the tweens with this id where they are, without OnComplete.</summary>
        public static int Kill(object id)
        {
            List<Tweener> found = tweens.Where(t => !t.killed && Equals(t.id, id)).ToList();
            found.ForEach(t => t.killed = true);
            return found.Count;
        }

        internal static void KillAll()
        {
            tweens.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (!t.killed)
                {
                    t.Step(dt);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new Vector3(0, t.position.y, 0), v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return new Tweener(image, () => new Vector3(image.color.a, 0, 0), v => image.color = new Color(image.color.r, image.color.g, image.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }
    }
}
