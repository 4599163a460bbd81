// Stand-in for Unity's player loop (UnityEngine): scene roots, life cycle, the deterministic frame, end-of-frame destroys and scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();      // scene roots (templates excluded)
        internal static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>(); // enabled behaviours on live objects
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> s_Destroys = new List<(Object, double)>();
        static string s_PendingScene;
        static double s_FixedAccum;

        // Calls a game method; an exception is logged (as Unity does) and the loop goes on.
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Every scene object, depth first, roots in order.
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in Roots.ToArray())
                foreach (GameObject go in Subtree(root)) yield return go;
        }
        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            AddSubtree(go.m_Transform, list);
            return list;
        }
        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) AddSubtree(c, list);
        }

        // Brings the subtree's components in line with whether each object is live (Awake/OnEnable or OnDisable).
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool live = go.Live;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || c.m_GameObject != go) continue;
                if (live) { if (!go.Live) break; c.EngineActivate(); }
                else c.EngineDeactivate();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_Parent == go.m_Transform) Refresh(child.m_GameObject);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add((obj, t > 0f ? Time.s_Time + t : double.NegativeInfinity));
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else DestroyComponent((Component)obj);
        }
        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) c.EngineDeactivate();
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) c.EngineDestroy();
            if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            Roots.Remove(go);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components) Forget(c);
                g.m_Destroyed = true;
            }
        }
        static void DestroyComponent(Component c)
        {
            c.EngineDeactivate();
            c.EngineDestroy();
            c.m_GameObject.m_Components.Remove(c);
            Forget(c);
        }
        // Pending coroutines and invokes of a destroyed behaviour are dropped when they come due.
        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Live.Remove(mb);
                mb.m_OnEnabled = false;
            }
            if (c is Collider col) Physics.s_Colliders.Remove(col);
            if (c is Rigidbody rb) Physics.s_Bodies.Remove(rb);
        }

        // ---- frame ----
        static void RunStarts()
        {
            while (PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (!mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) mb.RunStart();
            }
        }
        static void RunPhase(Func<LifeCycle, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in Live.ToArray())
            {
                MethodInfo m = pick(mb.Life);
                if (m != null && mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) Call(m, mb, null);
            }
        }

        internal static void Frame()
        {
            Time.s_FrameCount++;
            Input.BeginFrame();
            // Each frame advances by the fixed Time.FrameSeconds times timeScale, unlike Unity,
            // whose frame delta comes from real elapsed time.
            Time.s_Delta = Time.FrameSeconds * Time.s_TimeScale;
            Time.s_Time += Time.s_Delta;
            RunStarts();
            s_FixedAccum += Time.s_Delta;
            // The number of fixed steps in one frame has no cap here, while Unity limits the time
            // fed to them with Time.maximumDeltaTime.
            while (s_FixedAccum >= Time.FixedDelta - 1e-7)
            {
                s_FixedAccum -= Time.FixedDelta;
                Time.s_InFixed = true;
                try
                {
                    RunStarts();
                    RunPhase(l => l.FixedUpdate);
                    Physics.Step(Time.FixedDelta);
                    Coroutines.RunKind(Coroutine.Wait.Fixed);
                }
                finally { Time.s_InFixed = false; }
            }
            RunStarts();
            RunPhase(l => l.Update);
            Coroutines.RunFrame();
            Invokes.Run();
            RunStarts();
            RunPhase(l => l.LateUpdate);
            Coroutines.RunKind(Coroutine.Wait.EndOfFrame);
            EndOfFrame();
            Coroutines.Sweep();
        }

        static void EndOfFrame()
        {
            if (s_Destroys.Count > 0)
            {
                var due = s_Destroys.FindAll(d => d.due <= Time.s_Time + 1e-9);
                s_Destroys.RemoveAll(d => d.due <= Time.s_Time + 1e-9);
                foreach (var d in due) DestroyNow(d.obj);
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(scene);
            }
        }

        // ---- scenes ----
        internal static void RequestScene(string name) { s_PendingScene = name; }
        internal static void LoadSceneNow(string name)
        {
            string text = Resources.ReadSceneList(name);
            if (text == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no Scenes/" + name + ".scene in Resources.");
                return;
            }
            foreach (GameObject root in Roots.ToArray())
                if (!root.m_KeepOnLoad) DestroyNow(root);
            List<GameObject> roots = ViewParser.Parse(text, "Scenes/" + name, null);
            SceneManager.s_Active = new Scene(name);
            foreach (GameObject r in roots)
            {
                foreach (GameObject g in Subtree(r)) g.m_Template = false;
                Roots.Add(r);
            }
            foreach (GameObject r in roots) Refresh(r);
            SceneManager.RaiseLoaded(SceneManager.s_Active);
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
            Roots.Clear(); Live.Clear(); PendingStart.Clear(); s_Destroys.Clear();
            Coroutines.s_All.Clear(); Invokes.s_List.Clear();
            s_PendingScene = null; s_FixedAccum = 0;
            Physics.Reset();
            Resources.ClearCache();
            Time.Reset();
            Input.Reset();
            SceneManager.s_Active = default(Scene);
        }
    }
}
