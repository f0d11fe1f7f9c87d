// Stand-in for DOTween's DOTween entry class (library not available here).
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Hooks the tween manager to the frame loop. This stand-in never recycles tween objects
        /// and always runs safe: a tween whose target is destroyed is killed quietly, and an
        /// exception from a getter, setter or callback is reported and kills only that tween.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null)
        {
            TweenManager.EnsureHooked();
            return new TweenInit();
        }

        /// <summary>
        /// Tweens a float from the getter's value (read when the tween starts) to endValue.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration,
                () => start = getter(),
                e => setter(EaseCurves.Lerp(start, endValue, e)));
        }

        /// <summary>
        /// Tweens an int from the getter's value (read when the tween starts) to endValue, rounding
        /// each step.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(duration,
                () => start = getter(),
                e => setter(e >= 1f ? endValue : (int)System.Math.Round(start + (endValue - start) * (double)e)));
        }

        /// <summary>
        /// A new empty sequence, playing.
        /// </summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        private sealed class TweenInit : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                TweenManager.Reserve(tweenersCapacity + sequencesCapacity);
                return this;
            }
        }
    }
}
