// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the stand-in frame loop; only the members src/ calls.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Settings and control, type-preserving so chains keep Tweener or Sequence. Like DOTween they
    /// accept a null tween and then do nothing.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        static T Set<T>(T t, Action<T> change) where T : Tween
        {
            if (t != null)
            {
                change(t);
            }
            return t;
        }

        /// <summary>Number of loops; -1 (any negative) loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return Set(t, x => x.loops = loops < 0 ? -1 : Math.Max(loops, 1));
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            return Set(t.SetLoops(loops), x => x.loopType = loopType);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return Set(t, x => x.ease = ease);
        }

        /// <summary>With false the tween stays after completing, so Restart can replay it.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween
        {
            return Set(t, x => x.autoKill = autoKill);
        }

        /// <summary>Called once when the last loop ends (never for infinite loops).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            return Set(t, x => x.onComplete = action);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            return Set(t, x => x.playing = false);
        }

        /// <summary>Resumes a paused tween; a completed or killed one does not play again.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return Set(t, x => x.playing = !x.killed && !x.complete);
        }

        /// <summary>
        /// Rewinds to the start values captured on the first run and plays. A blendable tween is
        /// not moved back: it adds its change again from wherever the target now is. There are no
        /// delays here, so includeDelay changes nothing.
        /// </summary>
        public static T Restart<T>(this T t, bool includeDelay = true) where T : Tween
        {
            if (t == null || t.killed)
            {
                return t;
            }
            if (t is Tweener tw && tw.blendable)
            {
                tw.started = false;
            }
            else
            {
                t.Rewind();
            }
            t.position = 0f;
            t.complete = false;
            t.playing = true;
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.playing && !t.killed;
        }
    }
}
