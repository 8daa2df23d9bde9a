// Stand-in for the Unity engine (no scene files here): scenes are registered in code by the host
// (Engine.RegisterScene) and loaded by name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At once: destroys all but the kept objects and builds the registered scene.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
