// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, active state, components, Find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Template;     // part of a prefab template: outside the scene, no life cycle
        internal bool m_KeepOnLoad;   // DontDestroyOnLoad (meaningful on roots)
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template) EngineLoop.Roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag, and null becomes "Untagged"; Unity rejects a tag that
        /// is not defined in its tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any integer is stored here, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return false;
                return true;
            }
        }
        internal bool InScene { get { return !m_Transform.root.m_GameObject.m_Template; } }
        internal bool Live { get { return !m_Destroyed && activeInHierarchy && InScene; } }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component
        {
            return m_Destroyed ? null : (T)AddComponentInternal(typeof(T), true, true);
        }
        internal Component AddComponentInternal(Type type, bool required, bool lifeCycle)
        {
            if (required) AddRequired(type, lifeCycle);
            Component c = Cloner.Create(type);
            Attach(c);
            if (lifeCycle && Live) c.EngineActivate();
            return c;
        }
        // Adds what the component type's [RequireComponent] names, where this object has none of that type yet.
        internal void AddRequired(Type type, bool lifeCycle)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type) == null) AddComponentInternal(rc.m_Type, true, lifeCycle);
        }
        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Collider col) Physics.s_Colliders.Add(col);
            if (c is Rigidbody rb) Physics.s_Bodies.Add(rb);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.CollectInChildren(list, includeInactive);
        }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Messages.Send(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(this, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool got = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed) got |= Broadcast(child.m_GameObject, methodName, parameter);
            return got;
        }

        // ---- finding ----
        // The first active scene object of that name.
        public static GameObject Find(string name)
        {
            // Names are compared whole, so unlike Unity, a name holding '/' is not followed as a
            // path through the hierarchy.
            foreach (GameObject go in EngineLoop.AllSceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    // SendMessage by method name to every MonoBehaviour of an active object (private methods too; 0 or 1 parameter).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            var seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    string sig = m.GetParameters().Length == 0 ? "" : m.GetParameters()[0].ParameterType.FullName;
                    if (seen.Add(sig)) list.Add(m);
                }
            found = list.ToArray();
            s_Cache[(type, name)] = found;
            return found;
        }

        // Picks the overload for the value: a one-parameter method that accepts it, else a parameterless one.
        internal static MethodInfo Pick(MethodInfo[] methods, object value, out bool withArg)
        {
            withArg = false;
            MethodInfo none = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { none = none ?? m; continue; }
                Type pt = ps[0].ParameterType;
                if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { withArg = true; return m; }
            }
            if (none == null && value == null)
                foreach (MethodInfo m in methods)
                    if (m.GetParameters().Length == 1) { withArg = true; return m; }
            return none;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (Object.IsDead(go) || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Pick(Find(c.GetType(), name), value, out bool withArg);
                if (m == null) continue;
                got = true;
                object arg = value;
                if (withArg && arg == null && m.GetParameters()[0].ParameterType.IsValueType)
                    arg = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
                EngineLoop.Call(m, c, withArg ? new[] { arg } : null);
            }
            return got;
        }
    }
}
