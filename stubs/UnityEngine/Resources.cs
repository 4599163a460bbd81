// Stand-in for Unity's Resources (UnityEngine): loads views (prefab templates), text assets, audio clips and named assets
// from the Resources folder (GAME_RESOURCES, else <app>/Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> s_Cache = new Dictionary<(Type, string), Object>();
        static readonly Dictionary<(Type, string), Object> s_Named = new Dictionary<(Type, string), Object>();

        internal static string RootDir
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            if (s_Cache.TryGetValue((type, path), out Object cached) && !Object.IsDead(cached)) return cached;
            Object result = null;
            bool wantsView = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            if (wantsView)
            {
                GameObject view = LoadView(path);
                if (view != null) result = type == typeof(GameObject) || type == typeof(Object) ? view : (Object)view.GetComponent(type);
            }
            if (result == null && (type == typeof(Object) || !wantsView) && !type.IsAbstract)
            {
                string file = FindFile(path, false);
                if (file != null)
                {
                    if (type == typeof(Object) || type == typeof(TextAsset))
                    {
                        result = new TextAsset { bytes = File.ReadAllBytes(file) };
                    }
                    else result = (Object)Activator.CreateInstance(type, true);
                    result.name = LastSegment(path);
                }
            }
            if (result != null) s_Cache[(type, path)] = result;
            return result;
        }

        static GameObject LoadView(string path)
        {
            if (s_Cache.TryGetValue((typeof(GameObject), path), out Object cached) && !Object.IsDead(cached)) return (GameObject)cached;
            string file = FindFile(path, true);
            if (file == null) return null;
            List<GameObject> roots = ViewParser.Parse(File.ReadAllText(file), path, LastSegment(path));
            if (roots.Count == 0) return null;
            if (roots.Count > 1) Debug.LogWarning("View " + path + " has more than one root; the first is used.");
            s_Cache[(typeof(GameObject), path)] = roots[0];
            return roots[0];
        }

        internal static string ReadSceneList(string name)
        {
            string file = FindFile("Scenes/" + name, true, ".scene");
            return file == null ? null : File.ReadAllText(file);
        }

        // One instance per (type, name) of an asset that has no file of its own (Material, Texture, AudioMixer...).
        internal static Object NamedAsset(Type type, string name)
        {
            if (s_Named.TryGetValue((type, name), out Object o) && !Object.IsDead(o)) return o;
            o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            s_Named[(type, name)] = o;
            return o;
        }

        internal static void ClearCache()
        {
            foreach (Object o in s_Cache.Values)
                if (o is GameObject go) EngineLoop.DestroyNow(go);
            s_Cache.Clear();
            s_Named.Clear();
        }

        static string LastSegment(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        // The file for a resource path: a view (.view, or the given extension) or any other asset file; exact name first, then ignoring case.
        static string FindFile(string path, bool view, string ext = ".view")
        {
            string dir = Path.Combine(RootDir, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string loose = null;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                string e = Path.GetExtension(f).ToLowerInvariant();
                bool fits = view ? e == ext : e != ".view" && e != ".scene" && e != ".meta";
                if (!fits) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }
    }
}
