// Stand-in for Unity's MonoBehaviour (UnityEngine): life-cycle messages found by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled;
        internal LifeCycle m_Life;
        internal LifeCycle Life { get { return m_Life ?? (m_Life = LifeCycle.Of(GetType())); } }

        public static void print(object message) { Debug.Log(message); }

        internal override void EngineActivate()
        {
            if (m_Destroyed || !m_GameObject.Live) return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                EngineLoop.Call(Life.Awake, this, null);
                if (m_Destroyed || !m_GameObject.Live) return;
            }
            if (m_Enabled && !m_OnEnabled) Enable();
        }
        void Enable()
        {
            m_OnEnabled = true;
            EngineLoop.Live.Add(this);
            if (!m_Started) EngineLoop.PendingStart.Add(this);
            EngineLoop.Call(Life.OnEnable, this, null);
        }
        void Disable()
        {
            m_OnEnabled = false;
            EngineLoop.Live.Remove(this);
            EngineLoop.Call(Life.OnDisable, this, null);
        }
        internal override void EngineDeactivate()
        {
            if (m_OnEnabled) Disable();
            Coroutines.StopAll(this);
        }
        internal override void EnabledChanged()
        {
            if (!m_Awoken || m_Destroyed || !m_GameObject.Live) return;
            if (m_Enabled && !m_OnEnabled) Enable();
            else if (!m_Enabled && m_OnEnabled) Disable();
        }
        internal override void EngineDestroy()
        {
            if (m_Awoken) EngineLoop.Call(Life.OnDestroy, this, null);
        }
        internal void RunStart()
        {
            m_Started = true;
            object r = EngineLoop.Call(Life.Start, this, null);
            if (r is IEnumerator e) StartCoroutine(e);
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Messages.Pick(Messages.Find(GetType(), methodName), value, out bool withArg);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStart()) return null;
            return Coroutines.Start(this, (IEnumerator)EngineLoop.Call(m, this, withArg ? new[] { value } : null));
        }
        internal bool CanStart()
        {
            if (m_Destroyed || !m_GameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        // ---- Invoke (scaled time) ----
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
    }

    // The life-cycle methods of one MonoBehaviour class (private ones and base-class ones too), found once.
    internal sealed class LifeCycle
    {
        static readonly Dictionary<Type, LifeCycle> s_Cache = new Dictionary<Type, LifeCycle>();
        internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus;

        internal static LifeCycle Of(Type type)
        {
            if (s_Cache.TryGetValue(type, out LifeCycle lc)) return lc;
            lc = new LifeCycle
            {
                Awake = Get(type, "Awake", null), OnEnable = Get(type, "OnEnable", null), Start = Get(type, "Start", null),
                Update = Get(type, "Update", null), FixedUpdate = Get(type, "FixedUpdate", null), LateUpdate = Get(type, "LateUpdate", null),
                OnDisable = Get(type, "OnDisable", null), OnDestroy = Get(type, "OnDestroy", null),
                OnApplicationFocus = Get(type, "OnApplicationFocus", typeof(bool)),
            };
            s_Cache[type] = lc;
            return lc;
        }
        static MethodInfo Get(Type type, string name, Type param)
        {
            Type[] sig = param == null ? Type.EmptyTypes : new[] { param };
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
                if (m != null && !m.IsGenericMethodDefinition) return m;
            }
            return null;
        }
    }

    // Pending Invoke / InvokeRepeating calls, in scaled time.
    internal static class Invokes
    {
        internal sealed class Entry { internal MonoBehaviour Owner; internal string Name; internal double Due; internal float Rate; internal bool Done; }
        internal static readonly List<Entry> s_List = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            // A one-parameter method passes this check here and is later called with null. Unity
            // invokes only parameterless methods.
            if (Messages.Pick(Messages.Find(owner.GetType(), name), null, out _) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_List.Add(new Entry { Owner = owner, Name = name, Due = Time.s_Time + Math.Max(0f, time), Rate = rate });
        }
        // Due calls run even on an inactive object; a destroyed owner drops them.
        internal static void Run()
        {
            foreach (Entry e in s_List.ToArray())
            {
                if (e.Done) continue;
                if (e.Owner.m_Destroyed) { e.Done = true; continue; }
                if (Time.s_Time < e.Due) continue;
                if (e.Rate > 0f) e.Due += e.Rate; else e.Done = true;
                MethodInfo m = Messages.Pick(Messages.Find(e.Owner.GetType(), e.Name), null, out bool withArg);
                EngineLoop.Call(m, e.Owner, withArg ? new object[] { null } : null);
            }
            s_List.RemoveAll(e => e.Done);
        }
    }
}
