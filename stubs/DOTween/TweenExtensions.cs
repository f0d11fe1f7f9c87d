// Stand-in for DOTween's TweenExtensions (library not available here).
namespace DG.Tweening
{
    /// <summary>
    /// Control of a tween. A null or killed tween is ignored, as in safe mode; a tween inside a
    /// sequence is controlled through its sequence.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (TweenSettingsExtensions.IsUsable(t) && t.parent == null)
            {
                t.isPlaying = false;
            }
            return t;
        }

        /// <summary>
        /// Resumes a paused tween that has not completed.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (TweenSettingsExtensions.IsUsable(t) && t.parent == null && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        /// <summary>
        /// Back to the start values and playing again (the delay too when includeDelay).
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!TweenSettingsExtensions.IsUsable(t) || t.parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t.delay = changeDelayTo;
            }
            t.elapsedDelay = includeDelay ? 0f : t.delay;
            t.Rewind();
            if (t.active)
            {
                t.isPlaying = true;
            }
        }

        /// <summary>
        /// Stops and forgets the tween; with complete, it first jumps to its end (running
        /// OnComplete).
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!TweenSettingsExtensions.IsUsable(t) || t.parent != null)
            {
                return;
            }
            if (complete && !t.isComplete && t.loops >= 0)
            {
                t.autoKill = false;
                t.GotoTime(t.FullDuration);
            }
            t.Kill();
        }
    }
}
