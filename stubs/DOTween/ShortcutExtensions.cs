// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the stand-in frame loop; only the members src/ calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// The DO* shortcuts. Each returns a playing Tweener that reads its start value when it first
    /// runs; x is the eased fraction (beyond 1 on Incremental loops and overshooting eases).
    /// </summary>
    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = get(), x => set(start + (end - start) * x));
        }

        static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), x => set(Vector3.Lerp(start, end, x)));
        }

        /// <summary>
        /// Adds byValue over the duration, applying only its own change since the last step, so
        /// other moves of the object blend with it. Restart starts it from wherever the object is.
        /// </summary>
        static Tweener By(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            Tweener tw = new Tweener(target, duration, () => done = Vector3.zero, x =>
            {
                Vector3 now = byValue * x;
                set(get() - done + now);
                done = now;
            });
            tw.blendable = true;
            return tw;
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), endValue, duration);
        }

        /// <summary>Snapping to whole numbers is not done (callers pass false).</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            return By(t, () => t.localPosition, v => t.localPosition = v, byValue, duration);
        }

        /// <summary>Signed shortest turn between two angles, in -180..180.</summary>
        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : (d < -180f ? d + 360f : d);
        }

        /// <summary>Turns Euler angles to endValue: shortest per axis (Fast) or by exactly end - start (FastBeyond360).</summary>
        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 start = Vector3.zero;
            Vector3 turn = Vector3.zero;
            return new Tweener(t, duration, () =>
            {
                start = get();
                turn = mode == RotateMode.FastBeyond360 ? endValue - start
                    : new Vector3(DeltaAngle(start.x, endValue.x), DeltaAngle(start.y, endValue.y), DeltaAngle(start.z, endValue.z));
            }, x => set(start + turn * x));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return Rotate(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, RotateMode.Fast);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, mode);
        }

        /// <summary>Blendable turn by byValue; LocalAxisAdd turns the local rotation, other modes the world one.</summary>
        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                return By(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), byValue, duration);
            }
            return By(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), byValue, duration);
        }

        /// <summary>
        /// Moves the local position from where it is through the points in order, straight between
        /// points at an even speed (the curve type and path mode are not modelled).
        /// </summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            Vector3[] points = new Vector3[path.Length + 1];
            float[] at = new float[path.Length + 1];
            return new Tweener(t, duration, () =>
            {
                points[0] = t.localPosition;
                path.CopyTo(points, 1);
                for (int i = 1; i < points.Length; i++)
                {
                    at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                }
            }, x =>
            {
                float dist = Math.Clamp(x, 0f, 1f) * at[at.Length - 1];
                int i = 1;
                while (i < points.Length - 1 && at[i] < dist)
                {
                    i++;
                }
                if (i < points.Length)
                {
                    float seg = at[i] - at[i - 1];
                    t.localPosition = Vector3.Lerp(points[i - 1], points[i], seg > 0f ? (dist - at[i - 1]) / seg : 1f);
                }
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return To(g, () => g.alpha, v => g.alpha = v, endValue, duration);
        }

        /// <summary>Fades the alpha of an Image or a Text.</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return To(g, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), endValue, duration);
        }

        public static Tweener DOColor(this Image img, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(img, duration, () => start = img.color, x => img.color = Color.Lerp(start, endValue, x));
        }

        public static Tweener DOFillAmount(this Image img, float endValue, float duration)
        {
            return To(img, () => img.fillAmount, v => img.fillAmount = v, endValue, duration);
        }

        /// <summary>
        /// Kills the running tweens whose target is this component (not those inside sequences);
        /// with complete they first jump to their end and call OnComplete. Returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.active.ToArray())
            {
                if (t is Tweener tw && ReferenceEquals(tw.target, target) && !t.killed)
                {
                    if (complete)
                    {
                        t.GoTo(t.loops < 0 ? t.duration : t.FullDuration);
                        DOTween.Call(t.onComplete);
                    }
                    t.Kill();
                    count++;
                }
            }
            return count;
        }
    }
}
