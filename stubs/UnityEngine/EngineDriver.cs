// Stand-in for Unity's player (UnityEngine): the only driver of the engine, used by the host and the tests.
using System;
using System.Text;

namespace UnityEngine
{
    // A widget that can describe what the player sees on it (label text, toggle state, slider value...).
    public interface IShowable { string Show(); }

    public static class EngineDriver
    {
        // Raised by Reset after every object is gone: other stand-ins clear their static state here.
        public static event Action OnReset;

        // Destroys every object (also DontDestroyOnLoad ones) and clears the engine's statics.
        public static void Reset()
        {
            EngineLoop.Reset();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
            Debug.Lines.Clear();
        }

        public static void Start(string firstScene)
        {
            Reset();
            EngineLoop.LoadSceneNow(firstScene);
            Frame();
        }

        public static void Frame() { EngineLoop.Frame(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++) EngineLoop.Frame();
        }

        // A path under the "UI" or "HUD" object, e.g. "InGameMainWnd(Clone)/A/B";
        // "Name#2" in a path is the second child of that name (rows cloned from one template share it).
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            foreach (string rootName in new[] { "UI", "HUD" })
            {
                GameObject root = GameObject.Find(rootName);
                GameObject found = root == null ? null : FindUnder(root.transform, path.Trim('/'));
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindUnder(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                int hash = part.LastIndexOf('#');
                if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n)) { t = t.Find(part); }
                else
                {
                    Transform match = null;
                    for (int i = 0; i < t.childCount && n > 0; i++)
                        if (t.GetChild(i).name == part.Substring(0, hash) && --n == 0) match = t.GetChild(i);
                    t = match;
                }
                if (t == null) return null;
            }
            return t.gameObject;
        }

        static string Reachable(string path, out GameObject go)
        {
            go = Find(path);
            if (go == null) return "not found: " + path;
            if (Clickable(go)) return null;
            return (go.activeInHierarchy ? "no enabled collider: " : "inactive: ") + path;
        }

        static bool Clickable(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            foreach (Collider c in go.GetComponents<Collider>())
                if (c.enabled) return true;
            return false;
        }

        public static string Click(string path)
        {
            string why = Reachable(path, out GameObject go);
            if (why != null) return why;
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            Frame();
            return null;
        }

        public static string Press(string path, bool down)
        {
            string why = Reachable(path, out GameObject go);
            if (why != null) return why;
            go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
            Frame();
            return null;
        }

        public static void Key(KeyCode key, bool down) { Input.Press(key, down); }

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in EngineLoop.Live.ToArray())
                if (mb.m_OnEnabled && !mb.m_Destroyed) EngineLoop.Call(mb.Life.OnApplicationFocus, mb, new object[] { focus });
            Frame();
        }

        // The open windows and HUD: active objects that show something, are clickable, or are windows (children of the root).
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (string rootName in new[] { "UI", "HUD" })
            {
                GameObject root = GameObject.Find(rootName);
                if (root == null) continue;
                sb.Append(rootName).Append('\n');
                foreach (Transform child in root.transform) ShowTree(child.gameObject, 1, sb);
            }
            return sb.ToString();
        }

        // An object is listed when it shows something, can be clicked, is a window, or lies on the path to such an
        // object; the second and later children of one name are listed as "Name#n", as a path names them.
        static void ShowTree(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            var line = new StringBuilder(go.name);
            int same = 1;
            for (int i = 0; i < go.transform.GetSiblingIndex(); i++) if (go.transform.parent.GetChild(i).name == go.name) same++;
            if (same > 1) line.Append('#').Append(same);
            bool shows = depth == 1, button = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is IShowable s && (!(c is Behaviour b) || b.enabled)) { line.Append(' ').Append(s.Show()); shows = true; }
                if (c is Collider col && col.enabled) button = true;
            }
            if (button) line.Append(" [button]");
            var children = new StringBuilder();
            foreach (Transform child in go.transform) ShowTree(child.gameObject, depth + 1, children);
            if (shows || button || children.Length > 0) sb.Append(' ', depth * 2).Append(line).Append('\n').Append(children);
        }
    }
}
