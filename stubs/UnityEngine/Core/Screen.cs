// Stand-in for Unity's Screen: values the host sets through EngineHost.SetScreen (engine not available here).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int widthValue = 1080;
        internal static int heightValue = 1920;
        internal static float dpiValue = 320f;

        public static int width
        {
            get { return widthValue; }
        }

        public static int height
        {
            get { return heightValue; }
        }

        public static float dpi
        {
            get { return dpiValue; }
        }
    }
}
