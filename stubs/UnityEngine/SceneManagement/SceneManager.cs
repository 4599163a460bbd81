// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): scene lists from Resources/Scenes/<name>.scene, loaded at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene s_Active;

        // Raised after the loaded scene's objects had Awake/OnEnable (before their Start).
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }

        internal static void RaiseLoaded(Scene scene)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler == null) return;
            foreach (Action<Scene, LoadSceneMode> h in handler.GetInvocationList())
            {
                try { h(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
