// Stand-in for the Unity engine: scene management (scenes are made by builders the host registers). Renders nothing.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Loads at the end of the current frame.
        public static void LoadScene(int index) { LoadSceneAsync(index); }
        public static AsyncOperation LoadSceneAsync(int index)
        {
            EngineHost.pendingScene = index;
            return new AsyncOperation();
        }
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.activeScene }; }
    }
}
