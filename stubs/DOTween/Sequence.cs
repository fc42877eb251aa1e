// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the stand-in frame loop; only the members src/ calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of tweens and callbacks. Tweens added to it are driven by the sequence only;
    /// each captures its start values when the sequence first reaches it.
    /// </summary>
    public class Sequence : Tween
    {
        /// <summary>A tween or a callback placed at a start time; kept sorted by start.</summary>
        class Item
        {
            public float start, length;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        /// <summary>False until the first GoTo and after a rewind: the next move starts before time 0.</summary>
        bool rendered;

        internal Sequence()
        {
            DOTween.active.Add(this);
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            Add(new Item { start = atPosition, length = t.FullDuration, tween = t });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { start = atPosition, callback = callback });
            return this;
        }

        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].start > item.start)
            {
                i--;
            }
            items.Insert(i, item);
            duration = Math.Max(duration, item.start + item.length);
        }

        internal override void GoTo(float to)
        {
            if (rendered && to < position)
            {
                Rewind();
            }
            float from = rendered ? position : -1f;
            position = to;
            rendered = true;
            int n = from < 0f ? 0 : LoopOf(from);
            int last = LoopOf(to);
            float f = from < 0f ? -1f : from - n * duration;
            while (n < last)
            {
                PlayLoop(n, f, duration);
                if (loopType != LoopType.Yoyo)
                {
                    RewindItems();
                }
                n++;
                f = -1f;
            }
            PlayLoop(last, f, to - last * duration);
        }

        /// <summary>Plays part of one loop, local time f to t (f &lt; 0: from before the start).</summary>
        void PlayLoop(int loop, float f, float t)
        {
            bool back = Backward(loop);
            float fi = f < 0f ? (back ? duration + 1f : -1f) : Internal(back ? duration - f : f);
            Render(fi, Internal(back ? duration - t : t));
        }

        float Internal(float local)
        {
            return duration <= 0f ? 0f : Eval(Math.Clamp(local / duration, 0f, 1f)) * duration;
        }

        /// <summary>
        /// Moves the timeline from internal time fi to ti. Forward, the items met are set in order,
        /// callbacks fire and tweens that reach their end call OnComplete; backward, tweens are set
        /// in reverse order and callbacks do not fire.
        /// </summary>
        void Render(float fi, float ti)
        {
            if (ti >= fi)
            {
                foreach (Item it in items.ToArray())
                {
                    if (ti < it.start || fi >= it.start + it.length)
                    {
                        continue;
                    }
                    if (it.callback != null)
                    {
                        DOTween.Call(it.callback);
                        continue;
                    }
                    it.tween.GoTo(Math.Clamp(ti - it.start, 0f, it.length));
                    if (ti >= it.start + it.length)
                    {
                        DOTween.Call(it.tween.onComplete);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item it = items[i];
                    if (it.tween != null && fi > it.start && ti < it.start + it.length)
                    {
                        it.tween.GoTo(Math.Clamp(ti - it.start, 0f, it.length));
                    }
                }
            }
        }

        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween?.Rewind();
            }
        }

        internal override void Rewind()
        {
            RewindItems();
            position = 0f;
            rendered = false;
        }

        internal override bool TargetDestroyed()
        {
            return items.Exists(it => it.tween != null && it.tween.TargetDestroyed());
        }
    }
}
