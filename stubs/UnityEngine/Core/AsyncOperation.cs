// Stand-in for Unity's AsyncOperation (scene loading progress) (engine not available here).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal int createdFrame;
        internal float progressValue;
        internal bool done;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return progressValue; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }
}
