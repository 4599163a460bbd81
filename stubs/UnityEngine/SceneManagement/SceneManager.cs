// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): scene lists from Resources/Scenes/<name>.scene, loaded at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;
        readonly int m_Handle;
        internal Scene(string name, int handle) { m_Name = name; m_Handle = handle; }
        public string name { get { return m_Name; } }
        public int handle { get { return m_Handle; } }
        public bool isLoaded { get { return m_Handle != 0 && SceneManager.s_Active.m_Handle == m_Handle; } }
        public bool IsValid() { return m_Handle != 0; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal static Scene s_Active;
        internal static int s_Handles;

        // Raised after the loaded scene's objects had Awake/OnEnable (before their Start).
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.RequestScene(sceneName, mode); }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler == null) return;
            foreach (Action<Scene, LoadSceneMode> h in handler.GetInvocationList())
            {
                try { h(scene, mode); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
