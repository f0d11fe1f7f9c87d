// Stand-in for Unity's Random (engine not available here): a seeded xorshift128 generator, so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] internal uint s0;
            [SerializeField] internal uint s1;
            [SerializeField] internal uint s2;
            [SerializeField] internal uint s3;
        }

        public const int DefaultSeed = 0;

        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;
        private static int currentSeed;

        /// <summary>
        /// The generator is seeded with a fixed 0 on first use, so every run gives the same
        /// sequence. Unity seeds from a varying value at startup instead.
        /// </summary>
        static Random()
        {
            InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static State state
        {
            get { return new State { s0 = s0, s1 = s1, s2 = s2, s3 = s3 }; }
            set
            {
                s0 = value.s0;
                s1 = value.s1;
                s2 = value.s2;
                s3 = value.s3;
            }
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Uniform in [0, 1], both ends included.
        private static float NextFloat()
        {
            return (NextUInt() & 0x7FFFFFu) / 8388607f;
        }

        public static float value { get { return NextFloat(); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloat();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (maxExclusive > minInclusive)
            {
                uint span = (uint)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + NextUInt() % span);
            }
            // Reversed bounds: a value in (maxExclusive, minInclusive], as the engine returns.
            uint rspan = (uint)((long)minInclusive - maxExclusive);
            return (int)(minInclusive - NextUInt() % rspan);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = NextFloat() * Mathf.PI * 2f;
                float radius = Mathf.Sqrt(NextFloat());
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = NextFloat() * 2f - 1f;
                float angle = NextFloat() * Mathf.PI * 2f;
                float r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 dir = onUnitSphere;
                float radius = (float)Math.Pow(NextFloat(), 1.0 / 3.0);
                return dir * radius;
            }
        }

        public static Quaternion rotation
        {
            get
            {
                // Uniform random rotation from three uniform numbers.
                float u1 = NextFloat();
                float u2 = NextFloat() * Mathf.PI * 2f;
                float u3 = NextFloat() * Mathf.PI * 2f;
                float a = Mathf.Sqrt(1f - u1);
                float b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }

        public static Color ColorHSV()
        {
            return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, NextFloat());
            float s = Mathf.Lerp(saturationMin, saturationMax, NextFloat());
            float v = Mathf.Lerp(valueMin, valueMax, NextFloat());
            Color c = Color.HSVToRGB(h, s, v);
            c.a = Mathf.Lerp(alphaMin, alphaMax, NextFloat());
            return c;
        }
    }
}
