// Stand-in for DOTween (DG.Tweening): not its code. A small tween engine with the shortcuts the
// game's scripts call. A tween starts after its delay from the value at that moment, runs along
// its ease, loops, then calls OnComplete; the host's frame steps it. A tween whose object is gone stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBack,
        InBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease;
        TweenCallback onComplete;
        internal object id;
        internal bool killed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        public Tween SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tween SetId(object value)
        {
            id = value;
            return this;
        }

        public Tween SetLoops(int count, LoopType type)
        {
            loops = count;
            loopType = type;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // True once the tween has ended.
        internal bool Step(float deltaTime)
        {
            if (killed || !target)
            {
                return true;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            apply ??= begin();
            float progress = duration > 0 ? (elapsed - delay) / duration : 1;
            bool done = loops >= 0 && progress >= loops;
            if (done)
            {
                progress = loops;
            }
            int cycle = (int)progress;
            float f = progress - cycle;
            if (done && cycle > 0 && f == 0)
            {
                cycle--;
                f = 1;
            }
            if (loopType == LoopType.Yoyo && cycle % 2 == 1)
            {
                f = 1 - f;
            }
            const float s = 1.70158f;
            apply(ease == Ease.OutBack ? (f - 1) * (f - 1) * ((s + 1) * (f - 1) + s) + 1 : ease == Ease.InBack ? f * f * ((s + 1) * f - s) : f);
            if (done)
            {
                onComplete?.Invoke();
            }
            return done;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Kill(object id, bool complete = false)
        {
            tweens.ForEach(t => t.killed |= Equals(t.id, id));
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.Step(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To<T>(UnityEngine.Object target, float duration, Func<T> get, Func<T, float, T> at, Action<T> set) =>
            new Tween(target, duration, () =>
            {
                T from = get();
                return f => set(at(from, f));
            });

        static Tween To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end) =>
            To(target, duration, get, (from, f) => from + (end - from) * f, set);

        public static Tween DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => t.localScale, (from, f) => Vector3.LerpUnclamped(from, end, f), v => t.localScale = v);

        public static Tween DOScale(this Transform t, float end, float duration) => t.DOScale(end * Vector3.one, duration);

        public static Tween DOLocalMoveX(this Transform t, float end, float duration) =>
            To(t, duration, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end);

        public static Tween DOLocalMoveY(this Transform t, float end, float duration) =>
            To(t, duration, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end);

        public static Tween DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, duration, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end);

        public static Tween DOFade(this Graphic g, float end, float duration) =>
            To(g, duration, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end);

        public static Tween DOFade(this SpriteRenderer r, float end, float duration) =>
            To(r, duration, () => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), end);

        public static Tween DOColor(this Graphic g, Color end, float duration) =>
            To(g, duration, () => g.color, (from, f) => Color.LerpUnclamped(from, end, f), v => g.color = v);
    }
}
