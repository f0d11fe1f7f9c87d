// Stand-in for Unity's Application (engine not available here).
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get { return EngineHost.DataPath; }
        }

        // Progress rises to 0.9 over a few frames and holds there until allowSceneActivation;
        // the registered scene is then built at the end of that frame and the operation is done.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { sceneIndex = index, createdFrame = Time.frames };
            PlayerLoop.asyncOps.Add(op);
            return op;
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }
}
