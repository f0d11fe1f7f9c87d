// Stand-in for DOTween's DOVirtual (library not available here).
namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>
        /// The value between from and to at lifetimePercentage (0..1) along the ease curve.
        /// </summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return EaseCurves.Lerp(from, to, EaseCurves.Evaluate(easeType, lifetimePercentage));
        }
    }
}
