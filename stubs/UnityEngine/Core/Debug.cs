// Stand-in for Unity's Debug: the console is standard error (engine not available here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity reports true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        static void Write(string kind, object message)
        {
            Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }
    }
}
