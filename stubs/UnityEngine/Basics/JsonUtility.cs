// Stand-in for Unity's JsonUtility (UnityEngine): JSON of the serializable public fields of [Serializable]
// classes, through Newtonsoft.Json. Properties and dictionaries are left out.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Only public fields are taken here, so private fields marked [SerializeField]
                    // are left out, unlike Unity's JsonUtility, which writes them.
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)) list.Add(f);
                    }
                }
                return list;
            }

            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
                return t.IsDefined(typeof(SerializableAttribute), false);
            }
        }

        static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, sSettings);

        public static T FromJson<T>(string json) =>
            string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, sSettings);
    }
}
