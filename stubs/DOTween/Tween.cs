// Small replacement for DOTween (DG.Tweening), written from the game's calls: tweens, sequences and the runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // A tween waits its delay, reads its start value (begin) at its first step after the delay,
    // then applies the eased progress (apply) every step; at the end it applies exactly 1 (or 0).
    public class Tween
    {
        const double Eps = 1e-5;
        internal object id, target;
        internal Delegate setter;
        internal float delay, duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete, onUpdate;
        internal bool killed, paused, started, unscaled;
        internal int frame;
        internal double waited, elapsed;
        internal float left;
        internal Action begin;
        internal Action<float> apply;

        internal static bool IsDead(object o) => o is UnityEngine.Object u && u == null;

        internal static void Fire(TweenCallback cb)
        {
            if (cb != null && !IsDead(cb.Target)) cb();
        }

        // Advances by dt; true when finished (completed or killed), with the unused time in left.
        internal bool Step(float dt)
        {
            if (killed || IsDead(target) || IsDead(setter?.Target)) { killed = true; left = dt; return true; }
            if (paused) return false;
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay - Eps) return false;
                dt = (float)Math.Max(0, waited - delay);
                waited = delay;
            }
            if (!started) { started = true; begin?.Invoke(); }
            if (!Run(dt)) return false;
            killed = true;
            Fire(onComplete);
            return true;
        }

        internal virtual bool Run(float dt)
        {
            elapsed += dt;
            if (loops >= 0 && elapsed >= (double)duration * loops - Eps)
            {
                left = (float)Math.Max(0, elapsed - (double)duration * loops);
                apply?.Invoke(FinalK);
                Fire(onUpdate);
                return true;
            }
            float k = 1;
            if (duration > 0)
            {
                int n = (int)Math.Floor(elapsed / duration);
                float p = (float)((elapsed - (double)n * duration) / duration);
                k = Eases.Evaluate(ease, loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - p : p);
            }
            apply?.Invoke(k);
            Fire(onUpdate);
            return false;
        }

        float FinalK => loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1;

        // Jumps to the end (used by Kill with complete): end value, then OnComplete.
        internal virtual void Complete()
        {
            if (!started) { started = true; begin?.Invoke(); }
            apply?.Invoke(FinalK);
            Fire(onComplete);
        }

        internal virtual int KillIf(object o, bool complete)
        {
            if (killed || !(Equals(id, o) || Equals(target, o))) return 0;
            killed = true;
            if (complete) Complete();
            return 1;
        }
    }

    public class Tweener : Tween { }

    // Appended tweens run one after another, driven by the sequence instead of the runner.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        internal override bool Run(float dt)
        {
            for (; index < items.Count; index++)
            {
                if (!items[index].Step(dt)) return false;
                dt = items[index].left;
            }
            left = dt;
            return true;
        }

        internal override void Complete()
        {
            for (; index < items.Count; index++)
                if (!items[index].killed) { items[index].killed = true; items[index].Complete(); }
            Fire(onComplete);
        }

        internal override int KillIf(object o, bool complete)
        {
            int n = base.KillIf(o, complete);
            if (killed) return n;
            for (int i = index; i < items.Count; i++) n += items[i].KillIf(o, complete);
            return n;
        }
    }

    // The hidden component that advances all tweens once a frame.
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }

    public static partial class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        // Drops all tweens when the runner object is gone (e.g. after EngineHost.Reset).
        static bool CheckRunner()
        {
            if (runner != null) return true;
            tweens.Clear();
            return false;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!CheckRunner())
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            t.frame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        // Tweens created in this frame start counting in the next one.
        internal static void Update(float dt, float unscaledDt)
        {
            int frame = Time.frameCount;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.frame == frame) continue;
                try { t.Step(t.unscaled ? unscaledDt : dt); }
                catch (Exception e) { t.killed = true; Debug.LogError(e.ToString()); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null || !CheckRunner()) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray()) n += t.KillIf(targetOrId, complete);
            tweens.RemoveAll(t => t.killed);
            return n;
        }
    }
}
