// Stand-in for DOTween's shortcut extensions on engine objects (library not available here).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens bound to a Transform or Material; each reads its start value when it starts and is
    /// killed quietly if its target is destroyed.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// localScale to endValue.
        /// </summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Bind(new Tweener(duration,
                () => start = target.localScale,
                e => target.localScale = Lerp(start, endValue, e)), target);
        }

        /// <summary>
        /// localPosition.x to endValue; the other axes are left as they are.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Bind(new Tweener(duration,
                () => start = target.localPosition.x,
                e =>
                {
                    Vector3 p = target.localPosition;
                    p.x = Snap(EaseCurves.Lerp(start, endValue, e), snapping);
                    target.localPosition = p;
                }), target);
        }

        /// <summary>
        /// localPosition.y to endValue; the other axes are left as they are.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Bind(new Tweener(duration,
                () => start = target.localPosition.y,
                e =>
                {
                    Vector3 p = target.localPosition;
                    p.y = Snap(EaseCurves.Lerp(start, endValue, e), snapping);
                    target.localPosition = p;
                }), target);
        }

        /// <summary>
        /// World position to endValue along numJumps hops, each rising jumpPower above the straight
        /// line. Returns a sequence holding the jump.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1)
            {
                numJumps = 1;
            }
            Vector3 start = Vector3.zero;
            Tweener jump = new Tweener(duration,
                () => start = target.position,
                e =>
                {
                    Vector3 p = Lerp(start, endValue, e);
                    if (e > 0f && e < 1f)
                    {
                        float hop = e * numJumps;
                        hop -= Mathf.Floor(hop);
                        p.y += jumpPower * 4f * hop * (1f - hop);
                    }
                    if (snapping)
                    {
                        p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
                    }
                    target.position = p;
                });
            jump.easeType = Ease.Linear;
            jump.target = target;
            Sequence s = DOTween.Sequence();
            s.target = target;
            s.Append(jump);
            return s;
        }

        /// <summary>
        /// Punches localPosition towards punch and back, swinging vibrato times per second with
        /// shrinking reach (the swings back reach elasticity of the way), ending where it started.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return MoveAlongPoints(target, PunchPoints(punch, duration, vibrato, elasticity), duration, snapping);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        /// <summary>
        /// Shakes localPosition around where it started by up to strength per axis, vibrato times
        /// per second (from the seeded engine random), fading out when fadeOut, ending where it
        /// started.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return MoveAlongPoints(target, ShakePoints(strength, duration, vibrato, randomness, fadeOut), duration, snapping);
        }

        /// <summary>
        /// Moves localPosition from where it starts along the offsets in points, linearly over duration.
        /// </summary>
        static Tweener MoveAlongPoints(Transform target, Vector3[] points, float duration, bool snapping)
        {
            Vector3 start = Vector3.zero;
            Tweener t = new Tweener(duration,
                () => start = target.localPosition,
                e =>
                {
                    Vector3 p = start + AlongPoints(points, e);
                    if (snapping)
                    {
                        p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
                    }
                    target.localPosition = p;
                });
            t.easeType = Ease.Linear;
            return Bind(t, target);
        }

        /// <summary>
        /// Shakes localRotation by up to strength degrees per axis around where it started.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3[] points = ShakePoints(strength, duration, vibrato, randomness, fadeOut);
            Quaternion start = Quaternion.identity;
            Tweener t = new Tweener(duration,
                () => start = target.localRotation,
                e => target.localRotation = e >= 1f ? start : start * Quaternion.Euler(AlongPoints(points, e)));
            t.easeType = Ease.Linear;
            return Bind(t, target);
        }

        /// <summary>
        /// Shakes localScale by up to strength on each axis around where it started.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3[] points = ShakePoints(new Vector3(strength, strength, strength), duration, vibrato, randomness, fadeOut);
            Vector3 start = Vector3.one;
            Tweener t = new Tweener(duration,
                () => start = target.localScale,
                e => target.localScale = start + AlongPoints(points, e));
            t.easeType = Ease.Linear;
            return Bind(t, target);
        }

        /// <summary>
        /// The material's color alpha to endValue.
        /// </summary>
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = 0f;
            return Bind(new Tweener(duration,
                () => start = target.color.a,
                e =>
                {
                    Color c = target.color;
                    c.a = EaseCurves.Lerp(start, endValue, e);
                    target.color = c;
                }), target);
        }

        private static Tweener Bind(Tweener tweener, Object target)
        {
            tweener.target = target;
            return tweener;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(EaseCurves.Lerp(a.x, b.x, e), EaseCurves.Lerp(a.y, b.y, e), EaseCurves.Lerp(a.z, b.z, e));
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? Mathf.Round(value) : value;
        }

        /// <summary>
        /// Offset at progress e along 0 -> points[0] -> ... -> points[n-1] (the last is zero), each
        /// leg taking the same share of the time.
        /// </summary>
        private static Vector3 AlongPoints(Vector3[] points, float e)
        {
            if (e <= 0f || e >= 1f)
            {
                return Vector3.zero;
            }
            float leg = e * points.Length;
            int index = (int)leg;
            if (index >= points.Length)
            {
                return Vector3.zero;
            }
            float k = leg - index;
            Vector3 from = index == 0 ? Vector3.zero : points[index - 1];
            Vector3 to = points[index];
            return from + (to - from) * k;
        }

        private static int PointCount(float duration, int vibrato)
        {
            int count = (int)(vibrato * duration);
            return count < 2 ? 2 : count;
        }

        /// <summary>
        /// Offsets swinging to alternate sides on each axis, each reaching a random share of the
        /// strength (randomness 0..180: the larger, the wider the spread), shrinking to zero over
        /// the shake when fadeOut. The last offset is zero.
        /// </summary>
        private static Vector3[] ShakePoints(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
        {
            int count = PointCount(duration, vibrato);
            Vector3[] points = new Vector3[count];
            float spread = Mathf.Clamp(randomness, 0f, 180f) / 180f;
            float sx = UnityEngine.Random.Range(0, 2) == 0 ? 1f : -1f;
            float sy = UnityEngine.Random.Range(0, 2) == 0 ? 1f : -1f;
            float sz = UnityEngine.Random.Range(0, 2) == 0 ? 1f : -1f;
            for (int i = 0; i < count - 1; i++)
            {
                float fade = fadeOut ? (float)(count - 1 - i) / (count - 1) : 1f;
                points[i] = new Vector3(
                    sx * strength.x * fade * UnityEngine.Random.Range(1f - spread, 1f),
                    sy * strength.y * fade * UnityEngine.Random.Range(1f - spread, 1f),
                    sz * strength.z * fade * UnityEngine.Random.Range(1f - spread, 1f));
                sx = -sx;
                sy = -sy;
                sz = -sz;
            }
            points[count - 1] = Vector3.zero;
            return points;
        }

        /// <summary>
        /// Offsets going to punch, then back past the start by elasticity of the way, and so on,
        /// shrinking to zero. The last offset is zero.
        /// </summary>
        private static Vector3[] PunchPoints(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int count = PointCount(duration, vibrato);
            Vector3[] points = new Vector3[count];
            float back = Mathf.Clamp01(elasticity);
            for (int i = 0; i < count - 1; i++)
            {
                float fade = (float)(count - 1 - i) / (count - 1);
                points[i] = punch * (fade * (i % 2 == 0 ? 1f : -back));
            }
            points[count - 1] = Vector3.zero;
            return points;
        }
    }
}
