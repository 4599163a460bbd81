// Stand-in for Unity's object cloning (UnityEngine.Object.Instantiate): copies a GameObject tree, its components' fields
// by reflection and remaps references into the copied tree.
#pragma warning disable SYSLIB0050 // IsSerializable / IsNotSerialized mirror what Unity would serialize
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Keep = new object();   // "leave the new object's own value"
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Component Create(Type type) { return (Component)Activator.CreateInstance(type, true); }

        // The copy becomes a scene root at the original's world position and rotation.
        internal static GameObject Instantiate(Object original)
        {
            // Only a live GameObject is accepted here. Unity's Instantiate also takes a component,
            // which it clones with its GameObject, and gives back the matching copy; that case
            // throws here.
            if (!(original is GameObject srcGo) || Object.IsDead(srcGo)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map, 0);
            clone.name = srcGo.name + "(Clone)";
            clone.m_Template = false;
            Transform t = clone.m_Transform, st = srcGo.m_Transform;
            t.Link(null, -1);
            t.m_LocalPosition = st.position;
            t.m_LocalRotation = st.rotation;
            EngineLoop.Refresh(clone);
            return clone;
        }

        // Builds the copy outside the scene (no life cycle yet).
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true)
            {
                tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf
            };
            Transform t = go.m_Transform, st = src.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[src] = go; map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = Create(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cc = CloneTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static readonly Dictionary<Assembly, bool> s_Own = new Dictionary<Assembly, bool>();
        // The stubs and the assemblies built on them (the game): their [Serializable] classes are copied deeply.
        static bool IsOwnAssembly(Assembly a)
        {
            if (s_Own.TryGetValue(a, out bool own)) return own;
            own = a == typeof(Object).Assembly;
            if (!own) foreach (AssemblyName n in a.GetReferencedAssemblies()) if (n.Name == typeof(Object).Assembly.GetName().Name) own = true;
            return s_Own[a] = own;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            // Private fields are copied here even without [SerializeField], unlike Unity, which
            // copies only public fields and fields marked [SerializeField].
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized) list.Add(f);
            fs = list.ToArray();
            s_Fields[type] = fs;
            return fs;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object v = Map(f.GetValue(src), map, depth);
                if (v != Keep) f.SetValue(dst, v);
            }
        }

        // Unity-like copy of a serialized value: engine objects remapped into the copy, arrays and lists copied,
        // [Serializable] classes of the game/stubs copied deeply; anything else keeps the new object's own value.
        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 8 || v is Delegate) return Keep;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = Map(a.GetValue(i), map, depth + 1); n.SetValue(e == Keep ? a.GetValue(i) : e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object me = Map(e, map, depth + 1); n.Add(me == Keep ? e : me); }
                return n;
            }
            if (t.IsSerializable && IsOwnAssembly(t.Assembly))
            {
                object copy = s_MemberwiseClone.Invoke(v, null);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Keep;
        }
    }
}
