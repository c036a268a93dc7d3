// Stand-in for the tween library (DG.Tweening, DG.Tweening.Core): tweens interpolate over the engine's
// frames, in scaled time or, with SetUpdate(true), in unscaled time. Written from the project's calls;
// not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad, InQuint, Flash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>
    /// Starts on its first update after its delay, reading its start value then; plays its loops, then
    /// calls OnComplete once. A killed tween, or one whose target is destroyed, calls nothing more.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate, paused, killed, started;
        internal TweenCallback onComplete;
        internal Action onStart;
        internal Action<float> apply;
        internal bool nested;

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Advances by dt; true once complete or killed.</summary>
        internal virtual bool Advance(float dt)
        {
            if (killed) return true;
            if (TargetGone) { killed = true; return true; }
            if (paused) return false;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; onStart?.Invoke(); }
            float t = elapsed - delay;
            if (duration <= 0 || (loops > 0 && t >= duration * loops))
            {
                apply?.Invoke(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                Complete();
                return true;
            }
            int loop = (int)(t / duration);
            float p = t / duration - loop;
            // Incremental loops restart like Restart here, unlike the library, which moves the end
            // value on by the same change on each loop.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            apply?.Invoke(Evaluate(p));
            return false;
        }

        internal void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.OutQuad: case Ease.Unset: return -p * (p - 2);
                case Ease.InQuint: return p * p * p * p * p;
                // Flash falls to linear here, unlike the library, where Flash is its own flashing
                // curve.
                default: return p;
            }
        }
    }

    public class Tweener : Tween { }

    /// <summary>Plays its appended tweens one after the other.</summary>
    public class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        int current;

        /// <summary>
        /// The Sequence's own delay and loops are ignored here, unlike the library, which waits out
        /// the delay and replays the appended tweens for each loop.
        /// </summary>
        internal override bool Advance(float dt)
        {
            if (killed) return true;
            if (paused) return false;
            while (current < items.Count)
            {
                if (killed) return true;
                if (!items[current].Advance(dt)) return false;
                current++;
                dt = 0;
            }
            if (!killed) Complete();
            return true;
        }

        internal void KillItems() { foreach (var t in items) t.killed = true; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
                if (t.nested) tweens.Remove(t);
                else Engine.Guard(() => { if (t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t); }, () => tweens.Remove(t));
        }

        internal static void KillAll() => tweens.Clear();
        internal static IEnumerable<Tween> Of(object target) => tweens.Where(t => t.target == target && !t.killed && !t.nested).ToList();

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tweener { duration = duration, onStart = () => start = getter(), apply = p => setter(start + (endValue - start) * p) });
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = default;
            return Add(new Tweener { duration = duration, onStart = () => start = getter(), apply = p => setter(Color.Lerp(start, endValue, p)) });
        }

        internal static Tweener Make(object target, float duration, Action onStart, Action<float> apply) =>
            Add(new Tweener { target = target, duration = duration, onStart = onStart, apply = apply });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.items.Add(t);
            t.nested = true;
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (t is Sequence s) s.KillItems();
            // Completing here only calls OnComplete and never applies the end value, unlike the
            // library, which moves the tween to its end values first.
            if (complete) t.Complete(); else t.killed = true;
        }

        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform tr, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(tr, duration, () => start = tr.position.x, p => { var v = tr.position; v.x = start + (endValue - start) * p; tr.position = v; });
        }

        public static Tweener DOMoveY(this Transform tr, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(tr, duration, () => start = tr.position.y, p => { var v = tr.position; v.y = start + (endValue - start) * p; tr.position = v; });
        }

        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(tr, duration, () => start = tr.localPosition.y, p => { var v = tr.localPosition; v.y = start + (endValue - start) * p; tr.localPosition = v; });
        }

        /// <summary>Moves to endValue in numJumps arcs of jumpPower height.</summary>
        public static Tweener DOJump(this Transform tr, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = default;
            // Snapping is ignored here, unlike the library, which rounds the values to whole
            // numbers when it is true.
            return DOTween.Make(tr, duration, () => start = tr.position, p =>
            {
                float arc = p * numJumps % 1;
                if (p >= 1) arc = 0;
                tr.position = Vector3.LerpUnclamped(start, endValue, p) + new Vector3(0, 4 * jumpPower * arc * (1 - arc), 0);
            });
        }

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = default;
            if (mode == RotateMode.LocalAxisAdd)
                return DOTween.Make(tr, duration, () => start = tr.localRotation, p => tr.localRotation = start * Quaternion.Euler(endValue * p));
            // FastBeyond360 and WorldAxisAdd act as Fast here and take the shortest path to the
            // absolute angle, unlike the library, which turns beyond 360 or adds the angle around
            // world axes.
            return DOTween.Make(tr, duration, () => start = tr.rotation, p => tr.rotation = Quaternion.Slerp(start, Quaternion.Euler(endValue), p)).SetEase(Ease.OutQuad);
        }

        /// <summary>Random offsets of up to strength around the start, fading out, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform tr, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = default;
            // Vibrato, randomness and snapping are ignored here, unlike the library, which uses
            // them to set the number, spread and rounding of the shakes.
            return DOTween.Make(tr, duration, () => start = tr.position, p =>
            {
                var offset = p >= 1 ? Vector2.zero : UnityEngine.Random.insideUnitCircle * strength * (fadeOut ? 1 - p : 1);
                tr.position = start + (Vector3)offset;
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = default;
            // Elasticity is ignored here, unlike the library, which uses it to set how far the
            // punch swings back past the start.
            return DOTween.Make(tr, duration, () => start = tr.localScale,
                p => tr.localScale = start + punch * ((float)Math.Sin(p * Math.PI * Math.Max(1, vibrato / 2)) * (1 - p))).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(image, duration, () => start = image.color.a, p => { var c = image.color; c.a = start + (endValue - start) * p; image.color = c; });
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(group, duration, () => start = group.alpha, p => group.alpha = start + (endValue - start) * p);
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(image, duration, () => start = image.fillAmount, p => image.fillAmount = start + (endValue - start) * p);
        }

        static int ForEachOf(object target, Action<Tween> action)
        {
            var list = DOTween.Of(target).ToList();
            foreach (var t in list) action(t);
            return list.Count;
        }

        /// <summary>Kills the tweens whose target this is; they call nothing more.</summary>
        public static int DOKill(this Component target, bool complete = false) => ForEachOf(target, t => t.Kill(complete));
        public static int DOPause(this Component target) => ForEachOf(target, t => t.paused = true);
        public static int DOPlay(this Component target) => ForEachOf(target, t => t.paused = false);
    }
}
