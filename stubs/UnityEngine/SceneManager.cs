// Stand-in for the Unity engine (no scene files here): scenes are registered in code by the host
// (Engine.RegisterScene) and loaded by name.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene is built and its objects awoken.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        /// <summary>At once: destroys all but the kept objects and builds the registered scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.LoadScene(sceneName))
                sceneLoaded?.Invoke(new Scene(sceneName), LoadSceneMode.Single);
        }
    }
}
