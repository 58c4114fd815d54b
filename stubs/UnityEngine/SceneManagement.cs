// Stand-in for UnityEngine.SceneManagement: LoadScene asks the engine stand-in to switch scenes at
// the end of the frame, with the builder the host registered for that name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName); }
    }
}
