// Small replacement for DOTween (DG.Tweening), written from the game's calls: DOTween.To, DOVirtual, settings, eases.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eases exist here, while DOTween has many more, such as InSine and InOutQuad.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutSine, InBack, OutBack, OutElastic, InExpo, OutExpo, InOutExpo }
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd, which is missing here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    /// <summary>
    /// DOTween also defines Y and W flags, which are absent here, so DOLookAt in this stub can lock
    /// only X and Z.
    /// </summary>
    [Flags] public enum AxisConstraint { None = 0, X = 2, Z = 8 }

    public static partial class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, Lerp, null);

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k), null);

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, Vector3.LerpUnclamped, null);

        public static Sequence Sequence() => Add(new Sequence());

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;

        internal static Tweener Make<T>(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, object target) =>
            Make(get, set, () => end, duration, lerp, target);

        // The end value is taken when the tween starts, together with the start value.
        internal static Tweener Make<T>(Func<T> get, Action<T> set, Func<T> getEnd, float duration, Func<T, T, float, T> lerp, object target)
        {
            T from = default, end = default;
            var t = new Tweener { duration = duration, target = target, setter = set };
            t.begin = () => { from = get(); end = getEnd(); };
            t.apply = k => set(k == 1 ? end : k == 0 ? from : lerp(from, end, k));
            return Add(t);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(new Tweener { delay = delay, onComplete = callback, unscaled = ignoreTimeScale });
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Only the ease type is kept. DOTween's overloads that take an overshoot, amplitude or
        /// period are absent, so the back eases always use 1.70158 and OutElastic always uses a
        /// period of 0.3.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    // Robert Penner's easing equations, t in 0..1.
    internal static class Eases
    {
        const float S = 1.70158f, Pi = Mathf.PI;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Pi * t) - 1);
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * 2 * Pi / 0.3f) + 1;
                case Ease.InExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t;
                    return t < 0.5f ? 0.5f * Mathf.Pow(2, 20 * t - 10) : 1 - 0.5f * Mathf.Pow(2, 10 - 20 * t);
                default: return -t * (t - 2); // OutQuad
            }
        }
    }
}
