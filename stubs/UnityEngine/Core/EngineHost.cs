// Stand-in for the Unity engine's player: the host-facing API used by the player program and the tests (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Folder of the Resources placeholders.
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Application.persistentDataPath; the PlayerPrefs file lives here.
        public static string DataPath = DefaultDataPath();

        // Seconds per frame.
        public static float FrameStep = 1f / 60f;

        // Exceptions caught from game callbacks (each also printed to stderr).
        public static int ExceptionCount;

        // Raised each frame after Update/coroutines/Invoke, before LateUpdate (DOTween and EasyTouch hook here).
        public static event Action AfterUpdate;

        internal static void RaiseAfterUpdate()
        {
            Action handlers = AfterUpdate;
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                PlayerLoop.Guard((Action)a);
            }
        }

        static string DefaultDataPath()
        {
            string env = Environment.GetEnvironmentVariable("SNAKE_PLAYER_DATA");
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(home, ".local", "share", "snake-player");
        }

        // build() creates the scene's GameObjects.
        public static void RegisterScene(int buildIndex, Action build)
        {
            PlayerLoop.scenes[buildIndex] = build;
        }

        // Destroys the objects not kept by DontDestroyOnLoad, runs build() with Awake/OnEnable
        // deferred, then wires every new root and wakes the new objects in creation order.
        public static void LoadScene(int buildIndex)
        {
            PlayerLoop.LoadScene(buildIndex);
        }

        // One frame.
        public static void Step()
        {
            PlayerLoop.Step();
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            double target = Time.unscaledTimeD + seconds;
            while (Time.unscaledTimeD < target - 1e-6)
            {
                PlayerLoop.Step();
            }
        }

        // GetKeyDown is true on the next frame, GetKeyUp the frame after.
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.widthValue = width;
            Screen.heightValue = height;
            Screen.dpiValue = dpi;
        }

        public static void SetMemory(int systemMemoryMB, int graphicsMemoryMB)
        {
            SystemInfo.systemMemory = systemMemoryMB;
            SystemInfo.graphicsMemory = graphicsMemoryMB;
        }

        public static void Seed(int seed)
        {
            Random.InitState(seed);
        }

        // OnApplicationFocus(false) and OnApplicationQuit to every live MonoBehaviour, PlayerPrefs saved.
        public static void Quit()
        {
            PlayerLoop.Quit();
        }

        // True once the application has quit (Application.Quit or Quit()).
        public static bool HasQuit
        {
            get { return PlayerLoop.quitDone; }
        }

        // Fills empty serialized reference fields of the tree (see Resources placeholders rule).
        public static void Wire(GameObject root)
        {
            Wiring.Wire(root);
        }

        // Live scene objects (not prefab assets), creation order.
        public static IEnumerable<GameObject> AllObjects
        {
            get { return PlayerLoop.LiveObjectsSnapshot(); }
        }

        // Runs action on a later frame, once that much unscaled time has passed.
        public static void Schedule(float unscaledSeconds, Action action)
        {
            PlayerLoop.Schedule(unscaledSeconds, action);
        }
    }
}
