// Stand-in for Unity's coroutine types (UnityEngine): Coroutine, YieldInstruction and the Wait* instructions, and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Next, Seconds, Realtime, EndOfFrame, Fixed, Routine }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Wait m_Wait;
        internal double m_ResumeAt;
        internal int m_YieldFrame;
        internal Coroutine m_WaitingOn;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner.CanStart()) return null;
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_All.Add(co);
            Step(co);   // runs at once up to its first yield
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_All)
                if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.m_Done) return;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.Live) { co.m_Done = true; return; }
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.m_Done) return;   // stopped from inside
                if (!more) { Finish(co); return; }
                object y = co.m_Routine.Current;
                co.m_YieldFrame = Time.s_FrameCount;
                co.m_WaitingOn = null;
                switch (y)
                {
                    case WaitForSeconds w: co.m_Wait = Coroutine.Wait.Seconds; co.m_ResumeAt = Time.s_Time + w.m_Seconds; return;
                    case WaitForSecondsRealtime r: co.m_Wait = Coroutine.Wait.Realtime; co.m_ResumeAt = Time.s_Unscaled + r.waitTime; return;
                    case WaitForEndOfFrame _: co.m_Wait = Coroutine.Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: co.m_Wait = Coroutine.Wait.Fixed; return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        co.m_Wait = Coroutine.Wait.Routine; co.m_WaitingOn = c; return;
                    case IEnumerator e:
                        Coroutine nested = Start(co.m_Owner, e, null);
                        if (nested == null || nested.m_Done) continue;
                        co.m_Wait = Coroutine.Wait.Routine; co.m_WaitingOn = nested; return;
                    default: co.m_Wait = Coroutine.Wait.Next; return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine w in s_All.ToArray())
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Routine && w.m_WaitingOn == co) Step(w);
        }

        // After Update: null / WaitForSeconds / WaitForSecondsRealtime waits made before this frame.
        internal static void RunFrame()
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_YieldFrame >= Time.s_FrameCount) continue;
                bool due = c.m_Wait == Coroutine.Wait.Next
                    || (c.m_Wait == Coroutine.Wait.Seconds && Time.s_Time >= c.m_ResumeAt - 1e-9)
                    || (c.m_Wait == Coroutine.Wait.Realtime && Time.s_Unscaled >= c.m_ResumeAt - 1e-9);
                if (due) Step(c);
            }
        }
        internal static void RunKind(Coroutine.Wait kind)
        {
            foreach (Coroutine c in s_All.ToArray())
                if (!c.m_Done && c.m_Wait == kind) Step(c);
        }
        internal static void Sweep() { s_All.RemoveAll(c => c.m_Done); }
    }
}
