// Stand-in for Unity's physics (UnityEngine): Rigidbody moved by velocity each fixed step, box colliders as world
// AABBs, trigger/collision enter messages, Physics.OverlapSphere. No gravity, no solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; } = Vector3.zero;
        public Vector3 angularVelocity { get; set; } = Vector3.zero;   // degrees per second
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }

        /// <summary>
        /// This sets the transform at once, whereas Unity's MovePosition and MoveRotation take
        /// effect in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        // A force over one fixed step on a body of mass 1.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            if (isKinematic) return;
            // The reach (radius, falloff) is measured from the explosion itself; the upwards modifier only lowers the
            // point the force pushes away from.
            Vector3 e = transform.position - explosionPosition;
            float reach = (float)Math.Sqrt(e.x * e.x + e.y * e.y + e.z * e.z);
            if (explosionRadius > 0f && reach > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - reach / explosionRadius : 1f;
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            Vector3 dir = dist > 1e-5f ? d * (1f / dist) : Vector3.up;
            velocity = velocity + dir * (explosionForce * falloff * Time.FixedDelta);
        }
    }

    public class Collider : Component
    {
        internal static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody { get { return m_GameObject.GetComponentInParent<Rigidbody>(true); } }
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        // World axis-aligned box of the (rotated, scaled) local box.
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Transform t = transform;
            Vector3 wc = t.TransformPoint(c);
            Vector3 ax = t.TransformVector(new Vector3(s.x * 0.5f, 0f, 0f));
            Vector3 ay = t.TransformVector(new Vector3(0f, s.y * 0.5f, 0f));
            Vector3 az = t.TransformVector(new Vector3(0f, 0f, s.z * 0.5f));
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = wc - e; max = wc + e;
        }
        public Bounds bounds
        {
            get { WorldBox(out Vector3 min, out Vector3 max); return new Bounds((min + max) * 0.5f, max - min); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    /// <summary>
    /// This Collision exposes only the other collider's object and transform. Unity's Collision
    /// also carries the collider, contact points, impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        readonly Collider m_Other;
        internal Collision(Collider other) { m_Other = other; }
        public GameObject gameObject { get { return m_Other.gameObject; } }
        public Transform transform { get { return m_Other.transform; } }
    }

    public static class Physics
    {
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { s_Colliders.Clear(); s_Bodies.Clear(); s_Touching.Clear(); }

        static bool Usable(Collider c) { return !c.m_Destroyed && c.enabled && c.m_GameObject.Live; }

        // Colliders under the UI / HUD roots are user interface, not world: the world's bodies never touch them.
        static bool IsUi(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.name == "UI" || t.m_GameObject.name == "HUD") return true;
            return false;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in s_Bodies.ToArray())
            {
                if (rb.m_Destroyed || rb.isKinematic || !rb.m_GameObject.Live) continue;
                Transform t = rb.transform;
                t.position = t.position + rb.velocity * dt;
                Vector3 av = rb.angularVelocity;
                // Angular velocity is read as degrees per second, while Unity's
                // Rigidbody.angularVelocity is in radians per second. A value of 1 turns about 1°
                // a second here, but about 57.3° a second in Unity.
                if (av.x != 0f || av.y != 0f || av.z != 0f) t.rotation = Quaternion.Euler(av * dt) * t.rotation;
                rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * dt);
                rb.angularVelocity = rb.angularVelocity * Math.Max(0f, 1f - rb.angularDrag * dt);
            }
            Contacts();
        }

        static void Contacts()
        {
            var cols = new List<(Collider c, Rigidbody rb, Vector3 min, Vector3 max)>();
            foreach (Collider c in s_Colliders)
                if (Usable(c) && !IsUi(c))
                {
                    c.WorldBox(out Vector3 min, out Vector3 max);
                    cols.Add((c, c.attachedRigidbody, min, max));
                }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Two kinematic bodies that overlap pass this test and get OnCollisionEnter
                    // here. Unity sends no collision message between two kinematic bodies, only
                    // trigger messages when one collider is a trigger.
                    if ((a.rb == null && b.rb == null) || a.rb == (object)b.rb) continue;
                    if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) continue;
                    now.Add(a.c.m_Id < b.c.m_Id ? (a.c, b.c) : (b.c, a.c));
                }
            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            foreach (var p in now)
                if (!before.Contains(p)) Enter(p.Item1, p.Item2);
        }

        static void Enter(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string msg = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Send(a, msg, trigger ? (object)b : new Collision(b));
            Send(b, msg, trigger ? (object)a : new Collision(a));
        }
        static void Send(Collider self, string msg, object arg)
        {
            if (self.m_Destroyed) return;
            GameObject go = self.m_GameObject;
            Rigidbody rb = self.attachedRigidbody;
            Messages.Send(go, msg, arg);
            if (rb != null && rb.m_GameObject != go) Messages.Send(rb.m_GameObject, msg, arg);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var list = new List<Collider>();
            foreach (Collider c in s_Colliders)
            {
                if (!Usable(c) || (layerMask & (1 << c.m_GameObject.layer)) == 0) continue;
                // The sphere is tested against the collider's world axis-aligned box, so a rotated
                // box can be returned where Unity, testing the box itself, would leave it out.
                c.WorldBox(out Vector3 min, out Vector3 max);
                float dx = Math.Max(0f, Math.Max(min.x - position.x, position.x - max.x));
                float dy = Math.Max(0f, Math.Max(min.y - position.y, position.y - max.y));
                float dz = Math.Max(0f, Math.Max(min.z - position.z, position.z - max.z));
                if (dx * dx + dy * dy + dz * dz <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
