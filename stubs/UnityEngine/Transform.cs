// Stand-in for Unity's Transform (UnityEngine): hierarchy, sibling order, local and world position/rotation/scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        // ---- local ----
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        // ---- world ----
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Mul(m_LocalScale, p) + m_LocalPosition;
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        internal Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }

        /// <summary>
        /// relativeTo is ignored and the eulers always turn the local rotation, which is what Unity
        /// does for Space.Self.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude >= 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        // ---- hierarchy ----
        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        // Keeps the world position, rotation and scale, as Unity's parent setter does.
        void SetParent(Transform p)
        {
            if (m_Destroyed || p == (object)m_Parent) { return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            Link(p, -1);
            position = pos;
            rotation = rot;
            m_LocalScale = m_Parent == null ? scale : Div(scale, m_Parent.lossyScale);
            EngineLoop.Refresh(m_GameObject);
        }
        // Moves this transform under p (null = scene root) at index (-1 = last), without life-cycle effects.
        internal void Link(Transform p, int index)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineLoop.Roots.Remove(m_GameObject);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Insert(index < 0 || index > p.m_Children.Count ? p.m_Children.Count : index, this);
                SetTemplate(this, p.root.m_GameObject.m_Template);
            }
            else if (!m_GameObject.m_Template && !m_GameObject.m_Destroyed) EngineLoop.Roots.Add(m_GameObject);
        }
        static void SetTemplate(Transform t, bool template)
        {
            t.m_GameObject.m_Template = template;
            foreach (Transform c in t.m_Children) SetTemplate(c, template);
        }
        // Sibling order among the parent's children (the game and the driver use it only on children).
        public int GetSiblingIndex() { return m_Parent.m_Children.IndexOf(this); }
        void SetSiblingIndex(int index)
        {
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // ---- helpers ----
        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
