// Stand-in for Unity's Resources (UnityEngine): loads views (prefab templates), text assets, audio clips and named assets
// from the Resources folder (GAME_RESOURCES, else <app>/Resources).
using System;
using System.Collections.Generic;
using System.IO;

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

        // A view (GameObject), a TextAsset or an AudioClip placeholder; null when the file is missing.
        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (s_Cache.TryGetValue((typeof(T), path), out Object cached) && !Object.IsDead(cached)) return (T)cached;
            Object result;
            if (typeof(T) == typeof(GameObject))
            {
                string view = FindFile(path, ".view");
                if (view == null) return null;
                List<GameObject> roots = ViewParser.Parse(File.ReadAllText(view), path, LastSegment(path));
                if (roots.Count == 0) return null;
                result = roots[0];
            }
            else
            {
                string file = FindFile(path, null);
                if (file == null) return null;
                result = typeof(T) == typeof(TextAsset) ? new TextAsset { bytes = File.ReadAllBytes(file) } : (Object)Activator.CreateInstance(typeof(T), true);
                result.name = LastSegment(path);
            }
            s_Cache[(typeof(T), path)] = result;
            return (T)result;
        }

        internal static string ReadSceneList(string name)
        {
            string file = FindFile("Scenes/" + name, ".scene");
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

        // The file for a resource path: with the given extension, or (ext null) any other asset file.
        static string FindFile(string path, string ext)
        {
            string dir = Path.Combine(RootDir, Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*"))
            {
                string e = Path.GetExtension(f);
                bool fits = ext != null ? e == ext : e != ".view" && e != ".scene";
                if (fits && Path.GetFileNameWithoutExtension(f) == name) return f;
            }
            return null;
        }
    }
}
