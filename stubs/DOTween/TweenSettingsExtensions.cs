// Stand-in for DOTween's TweenSettingsExtensions (library not available here).
namespace DG.Tweening
{
    /// <summary>
    /// Chained settings. A null or killed tween is passed through untouched, as in safe mode.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (IsUsable(t))
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>
        /// Plays the timeline <paramref name="loops"/> times (-1: forever). Yoyo plays every other
        /// loop backwards.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (IsUsable(t) && t.parent == null)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (IsUsable(t))
            {
                t.easeType = ease;
            }
            return t;
        }

        /// <summary>
        /// true: the tween runs on unscaled time, unaffected by Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (IsUsable(t))
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>
        /// Sets (replaces) the callback run each time the tween completes.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (IsUsable(t))
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>
        /// Adds the tween at the end of the sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (IsUsable(s))
            {
                s.Insert(s.duration, t);
            }
            return s;
        }

        /// <summary>
        /// Adds a pause of <paramref name="interval"/> seconds at the end of the sequence.
        /// </summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (IsUsable(s))
            {
                s.AddInterval(interval);
            }
            return s;
        }

        internal static bool IsUsable(Tween t)
        {
            return t != null && t.active;
        }
    }
}
