// Stand-in for DOTween's easing equations (library not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps a linear progress 0..1 to the eased progress of a curve. Both ends are exact: 0 gives 0
    /// and 1 gives 1 for every curve, so a finished tween lands on its end value.
    /// </summary>
    internal static class EaseCurves
    {
        public static float Evaluate(Ease ease, float t)
        {
            // Progress at or below 0 gives exactly 0 and at or above 1 gives exactly 1 in this
            // stub. DOTween's ease equations are not clamped, so DOVirtual.EasedValue with 1.5 on
            // Linear gives 1.5 there but 1 here.
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            double x = t;
            double y;
            switch (ease)
            {
                case Ease.InSine:
                    y = 1.0 - Math.Cos(x * Math.PI / 2.0);
                    break;
                case Ease.OutSine:
                    y = Math.Sin(x * Math.PI / 2.0);
                    break;
                case Ease.InOutSine:
                    y = -0.5 * (Math.Cos(Math.PI * x) - 1.0);
                    break;
                case Ease.InQuad:
                    y = x * x;
                    break;
                case Ease.OutQuad:
                    y = -x * (x - 2.0);
                    break;
                case Ease.InOutQuad:
                    y = x < 0.5 ? 2.0 * x * x : -1.0 + (4.0 - 2.0 * x) * x;
                    break;
                case Ease.InCubic:
                    y = x * x * x;
                    break;
                case Ease.OutCubic:
                    y = (x - 1.0) * (x - 1.0) * (x - 1.0) + 1.0;
                    break;
                case Ease.InOutCubic:
                    y = x < 0.5 ? 4.0 * x * x * x : (x - 1.0) * (2.0 * x - 2.0) * (2.0 * x - 2.0) + 1.0;
                    break;
                case Ease.InQuart:
                    y = x * x * x * x;
                    break;
                case Ease.OutQuart:
                    y = 1.0 - Math.Pow(x - 1.0, 4);
                    break;
                case Ease.InOutQuart:
                    y = x < 0.5 ? 8.0 * Math.Pow(x, 4) : 1.0 - 8.0 * Math.Pow(x - 1.0, 4);
                    break;
                case Ease.InCirc:
                    y = 1.0 - Math.Sqrt(1.0 - x * x);
                    break;
                case Ease.OutCirc:
                    y = Math.Sqrt(1.0 - (x - 1.0) * (x - 1.0));
                    break;
                case Ease.InOutCirc:
                    y = x < 0.5
                        ? 0.5 * (1.0 - Math.Sqrt(1.0 - 4.0 * x * x))
                        : 0.5 * (Math.Sqrt(1.0 - (2.0 * x - 2.0) * (2.0 * x - 2.0)) + 1.0);
                    break;
                default:
                    y = x;
                    break;
            }
            return (float)y;
        }

        /// <summary>
        /// a..b at eased progress e, giving exactly a at 0 and exactly b at 1.
        /// </summary>
        public static float Lerp(float a, float b, float e)
        {
            if (e <= 0f)
            {
                return a;
            }
            if (e >= 1f)
            {
                return b;
            }
            return a + (b - a) * e;
        }
    }
}
