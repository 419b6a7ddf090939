// Stand-in for UnityEngine.AsyncOperation (Unity engine): a level loaded by Application.LoadLevelAsync. The load
// itself is instant (progress 0.9); the scene is switched in at the end of a later frame once allowSceneActivation
// is true. Written from src's callers.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string levelName;
        internal int createdFrame;
        internal bool done;

        internal AsyncOperation()
        {
        }

        public bool isDone { get { return done; } }

        public float progress { get { return done ? 1f : 0.9f; } }

        public bool allowSceneActivation { get; set; } = true;
    }
}
