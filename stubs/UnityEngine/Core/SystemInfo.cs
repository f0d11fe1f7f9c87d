// Stand-in for Unity's SystemInfo: values the host sets through EngineHost.SetMemory (engine not available here).
namespace UnityEngine
{
    public static class SystemInfo
    {
        internal static int systemMemory = 3072;
        internal static int graphicsMemory = 1024;

        public static int systemMemorySize
        {
            get { return systemMemory; }
        }

        public static int graphicsMemorySize
        {
            get { return graphicsMemory; }
        }
    }
}
