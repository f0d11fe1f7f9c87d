// Stand-in for Unity's Input: keys pressed by the host through EngineHost.PressKey (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        internal static void Press(KeyCode key)
        {
            queued.Add(key);
        }

        // A pressed key is down (and held) for one frame and released on the frame after.
        internal static void BeginFrame()
        {
            up.Clear();
            foreach (KeyCode k in down)
            {
                up.Add(k);
            }
            down.Clear();
            foreach (KeyCode k in queued)
            {
                down.Add(k);
                up.Remove(k);
            }
            queued.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }
    }
}
