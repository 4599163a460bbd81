// Stand-in for Unity's coroutine types (UnityEngine): Coroutine and the Wait* instructions, and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal enum Wait { Next, Seconds, EndOfFrame, Fixed }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal double m_ResumeAt;
        internal int m_YieldFrame;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner.CanStart()) return null;
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_All.Add(co);
            Step(co);   // runs at once up to its first yield
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_All)
                if (c.m_Owner == (object)owner) c.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done) return;
            if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.Live) { co.m_Done = true; return; }
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.m_Done = true; return; }
            co.m_YieldFrame = Time.s_FrameCount;
            switch (co.m_Routine.Current)
            {
                case WaitForSeconds w: co.m_Wait = Coroutine.Wait.Seconds; co.m_ResumeAt = Time.s_Time + w.m_Seconds; return;
                case WaitForEndOfFrame _: co.m_Wait = Coroutine.Wait.EndOfFrame; return;
                case WaitForFixedUpdate _: co.m_Wait = Coroutine.Wait.Fixed; return;
                // Any other yielded value, including a Coroutine or an IEnumerator, waits only
                // until the next frame here, while Unity waits for that nested coroutine to
                // finish.
                default: co.m_Wait = Coroutine.Wait.Next; return;
            }
        }

        // After Update: null / WaitForSeconds waits made before this frame.
        internal static void RunFrame()
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_YieldFrame >= Time.s_FrameCount) continue;
                bool due = c.m_Wait == Coroutine.Wait.Next
                    || (c.m_Wait == Coroutine.Wait.Seconds && Time.s_Time >= c.m_ResumeAt - 1e-9);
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
