// Stand-in for DOTween's Tweener (library not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A tween of one value: at startup it reads where the value is, then each step writes the
    /// value at the eased progress (0 = start, 1 = end). New tweeners ease OutQuad.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Action mStartup;
        private readonly Action<float> mApply;

        /// <param name="startup">Reads and keeps the start value.</param>
        /// <param name="apply">Writes the value at an eased progress 0..1.</param>
        internal Tweener(float duration, Action startup, Action<float> apply)
            : base(duration, Ease.OutQuad)
        {
            mStartup = startup;
            mApply = apply;
        }

        internal override void Startup()
        {
            mStartup();
        }

        internal override void ApplyLoopTime(float t)
        {
            float progress = duration > 0f ? t / duration : 1f;
            mApply(EaseCurves.Evaluate(easeType, progress));
        }
    }
}
