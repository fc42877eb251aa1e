// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the stand-in frame loop; only the members src/ calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, InQuad, InCubic, OutCubic, OutBack, InOutBack, InOutCirc }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { CatmullRom }
    public enum PathMode { Sidescroller2D }

    /// <summary>Holds the running tweens and advances them once per frame.</summary>
    public static class DOTween
    {
        /// <summary>Top-level tweens, in creation order. Tweens inside a sequence are not here.</summary>
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Called by the engine once per frame, after every Update. Works on a copy so callbacks
        /// may create or kill tweens.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed && t.TargetDestroyed())
                {
                    t.Kill();
                }
                else if (t.playing)
                {
                    t.Advance(deltaTime * t.timeScale);
                }
            }
        }

        /// <summary>Drops every tween (the engine's fresh start).</summary>
        internal static void Clear()
        {
            foreach (Tween t in active.ToArray())
            {
                t.Kill();
            }
        }

        /// <summary>Runs a callback; like DOTween's safe mode, an exception in it is reported and play goes on.</summary>
        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                UnityEngine.Engine.Report(e);
            }
        }
    }

    /// <summary>
    /// Base of tweeners and sequences: timing, loops, ease and the play state.
    /// Times: position runs from 0 to duration * loops; inside a loop the "local" time runs from
    /// 0 to duration, and the "internal" time is the local time turned back on odd Yoyo loops
    /// and passed through the ease.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease? ease;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal bool playing = true;
        internal bool complete;
        internal bool killed;
        internal float position;

        internal float FullDuration => duration * loops;

        /// <summary>Moves the tween to a position and sets what it animates.</summary>
        internal abstract void GoTo(float to);

        /// <summary>Sets what it animates back to the start (used when a sequence rewinds).</summary>
        internal abstract void Rewind();

        internal abstract bool TargetDestroyed();

        /// <summary>Top-level advance by one frame's scaled time; completes after the last loop.</summary>
        internal void Advance(float dt)
        {
            bool finite = loops >= 0 || duration <= 0f;
            float to = position + dt;
            // A little slack so frame times that sum to the duration end it despite rounding.
            bool done = finite && to >= FullDuration - 1e-4f;
            if (done)
            {
                to = Math.Max(FullDuration, 0f);
            }
            GoTo(to);
            if (done && !killed)
            {
                complete = true;
                playing = false;
                DOTween.Call(onComplete);
                if (autoKill && complete)
                {
                    Kill();
                }
            }
        }

        internal void Kill()
        {
            killed = true;
            playing = false;
            DOTween.active.Remove(this);
        }

        /// <summary>The loop a position falls in; the very end belongs to the last loop.</summary>
        internal int LoopOf(float p)
        {
            int n = duration <= 0f ? 0 : (int)Math.Floor(p / duration);
            return Math.Max(loops >= 0 ? Math.Min(n, loops - 1) : n, 0);
        }

        internal bool Backward(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        /// <summary>Eased fraction; tweeners default to OutQuad and sequences to Linear, as in DOTween.</summary>
        internal float Eval(float x)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f;
            return ease switch
            {
                null => this is Sequence ? x : x * (2f - x),
                Ease.InSine => 1f - (float)Math.Cos(x * Math.PI / 2),
                Ease.InQuad => x * x,
                Ease.InCubic => x * x * x,
                Ease.OutCubic => 1f - (1f - x) * (1f - x) * (1f - x),
                Ease.OutBack => 1f + (c1 + 1f) * (x - 1f) * (x - 1f) * (x - 1f) + c1 * (x - 1f) * (x - 1f),
                Ease.InOutBack => x < 0.5f
                    ? 2f * x * 2f * x * ((c2 + 1f) * 2f * x - c2) / 2f
                    : ((2f * x - 2f) * (2f * x - 2f) * ((c2 + 1f) * (2f * x - 2f) + c2) + 2f) / 2f,
                Ease.InOutCirc => x < 0.5f
                    ? (1f - (float)Math.Sqrt(1f - 4f * x * x)) / 2f
                    : ((float)Math.Sqrt(1f - (2f - 2f * x) * (2f - 2f * x)) + 1f) / 2f,
                _ => x,
            };
        }
    }

    /// <summary>
    /// Animates one value of one target. The shortcut that makes it supplies how to read the start
    /// value (capture) and how to set the value at an eased fraction (apply; Incremental loops add
    /// the loop number to the fraction).
    /// </summary>
    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal bool started;
        /// <summary>Blendable tweens add their change; a Restart starts them from where the target is.</summary>
        internal bool blendable;
        readonly Action capture;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
            DOTween.active.Add(this);
        }

        internal override void GoTo(float to)
        {
            position = to;
            if (!started)
            {
                started = true;
                capture();
            }
            if (duration <= 0f)
            {
                apply(1f);
                return;
            }
            int n = LoopOf(to);
            float local = Math.Clamp((to - n * duration) / duration, 0f, 1f);
            float x = Eval(Backward(n) ? 1f - local : local);
            apply(loopType == LoopType.Incremental ? x + n : x);
        }

        internal override void Rewind()
        {
            if (started)
            {
                GoTo(0f);
            }
        }

        internal override bool TargetDestroyed()
        {
            return target == null;
        }
    }
}
