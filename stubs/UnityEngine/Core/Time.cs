// Stand-in for Unity's Time: a simulated clock advanced by EngineHost frames (engine not available here).
namespace UnityEngine
{
    public static class Time
    {
        // Clocks are kept in double so long runs stay exact and repeatable.
        internal static double timeD;
        internal static double unscaledTimeD;
        internal static double fixedTimeD;
        internal static float frameDelta;
        internal static float frameUnscaledDelta;
        internal static bool inFixedStep;
        internal static int frames;
        static float scale = 1f;
        static float fixedStep = 0.02f;

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeD : timeD); }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedStep : frameDelta; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        public static float unscaledDeltaTime
        {
            get { return frameUnscaledDelta; }
        }

        public static float realtimeSinceStartup
        {
            // In this stub this returns the simulated unscaled clock advanced by frames, not the
            // wall-clock time since startup that Unity reports.
            get { return (float)unscaledTimeD; }
        }

        public static float fixedTime
        {
            get { return (float)fixedTimeD; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value > 0.0001f ? value : 0.0001f; }
        }
    }
}
