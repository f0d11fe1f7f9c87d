// Stand-in for DOTween's Sequence (library not available here).
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of tweens and intervals. Appended tweens leave the manager and are moved by the
    /// sequence; each reads its start values when the sequence first reaches it, and a rewind
    /// (Restart, Yoyo) puts them back in reverse order.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private struct Item
        {
            public float start;
            public Tween tween;
        }

        private readonly List<Item> mItems = new List<Item>();
        private float mLastTime;

        internal Sequence()
            : base(0f, Ease.Linear)
        {
        }

        internal void Insert(float atPosition, Tween tween)
        {
            // A null, killed or already nested tween, or the sequence itself, is skipped silently
            // in this stub. DOTween also refuses these but logs a warning first.
            if (tween == null || !tween.active || tween.parent != null || tween == this)
            {
                return;
            }
            TweenManager.Remove(tween);
            tween.parent = this;
            tween.isPlaying = false;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            mItems.Add(new Item { start = atPosition, tween = tween });
            float end = atPosition + tween.SpanInParent;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void AddInterval(float interval)
        {
            if (interval > 0f)
            {
                duration += interval;
            }
        }

        internal override void Startup()
        {
        }

        internal override void ApplyLoopTime(float t)
        {
            float time = duration > 0f ? duration * EaseCurves.Evaluate(easeType, t / duration) : 0f;
            if (time >= mLastTime)
            {
                for (int i = 0; i < mItems.Count && active; i++)
                {
                    Visit(mItems[i], time);
                }
            }
            else
            {
                for (int i = mItems.Count - 1; i >= 0 && active; i--)
                {
                    Visit(mItems[i], time);
                }
            }
            mLastTime = time;
        }

        private static void Visit(Item item, float time)
        {
            if (!item.tween.active)
            {
                return;
            }
            float local = time - item.start;
            float span = item.tween.SpanInParent;
            if (local > span)
            {
                local = span;
            }
            if (local < 0f && !item.tween.startupDone)
            {
                return;
            }
            item.tween.GotoFromParent(local);
        }

        internal override void OnKilled()
        {
            foreach (Item item in mItems)
            {
                item.tween.Kill();
            }
        }
    }
}
