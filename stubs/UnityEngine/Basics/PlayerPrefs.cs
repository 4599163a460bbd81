// Stand-in for Unity's PlayerPrefs (UnityEngine): keys kept in <Application.persistentDataPath>/PlayerPrefs.json,
// loaded on first use and written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> sValues;
        static string sFile;

        /// <summary>Drops the cache, so the next call reads the file again (the engine's Reset calls it).</summary>
        public static void Reload() { sValues = null; sFile = null; }

        static Dictionary<string, JToken> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                sValues = new Dictionary<string, JToken>();
                if (File.Exists(sFile))
                {
                    var obj = JObject.Parse(File.ReadAllText(sFile));
                    foreach (var p in obj.Properties()) sValues[p.Name] = p.Value;
                }
                return sValues;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit, but this stub rewrites the
        /// whole file on every SetInt or SetString.
        /// </summary>
        static void Set(string key, JToken value)
        {
            Values[key] = value;
            var obj = new JObject();
            foreach (var kv in Values) obj[kv.Key] = kv.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllText(sFile, obj.ToString(Formatting.Indented));
        }

        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        public static int GetInt(string key) =>
            Values.TryGetValue(key, out var t) && t.Type == JTokenType.Integer ? t.Value<int>() : 0;
        public static string GetString(string key) =>
            Values.TryGetValue(key, out var t) && t.Type == JTokenType.String ? t.Value<string>() : "";
    }
}
