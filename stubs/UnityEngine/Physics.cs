// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. Bodies, colliders, overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Bodies move under added forces and drag alone, with no gravity, although Unity's Rigidbody
    /// falls by default. Overlapping bodies are never pushed apart, and contacts are found by
    /// comparing world axis-aligned bounds, so capsules count as boxes.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 _force, _torque;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 position => transform.position;
        public void AddForce(Vector3 force) => _force += force;
        public void AddTorque(Vector3 torque) => _torque += torque;

        internal void Integrate(float dt)
        {
            velocity = (velocity + _force * (dt / mass)) * Mathf.Clamp01(1 - drag * dt);
            angularVelocity = (angularVelocity + _torque * (dt / mass)) * Mathf.Clamp01(1 - angularDrag * dt);
            _force = _torque = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal Rigidbody body
        {
            get
            {
                for (var t = transform; t != null; t = t.p)
                {
                    var r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Vector3.Abs(transform.lossyScale)));
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public override Bounds bounds => new Bounds(transform.position,
            Vector3.Scale(new Vector3(radius * 2, System.Math.Max(height, radius * 2), radius * 2), Vector3.Abs(transform.lossyScale)));
    }

    public class Collision
    {
        internal Collision() { }
    }

    // One fixed step: integrate the bodies, then send trigger and collision messages for overlaps by world bounds.
    internal static class Simulation
    {
        internal static Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        static bool Live(GameObject g) => !g.destroyed && !g.template && !g.sleeping && g.activeInHierarchy;
        static bool Live(Collider c) => !c.destroyed && c.enabled && Live(c.gameObject);

        internal static void Step(float dt)
        {
            var cols = new List<(Collider c, Bounds b, Rigidbody r)>();
            foreach (var g in Engine.objects.ToArray())
                if (Live(g))
                    foreach (var c in g.comps.ToArray())
                        if (c is Rigidbody rb) rb.Integrate(dt);
            foreach (var g in Engine.objects)
                if (Live(g))
                    foreach (var c in g.comps)
                        if (c is Collider col && col.enabled) cols.Add((col, col.bounds, col.body));
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, ab, ar) = cols[i];
                    var (b, bb, br) = cols[j];
                    // Unity sends contact messages only when at least one collider has a
                    // Rigidbody, but this test also pairs two colliders that both have none.
                    if (a.gameObject != b.gameObject && (ar == null || ar != br) && ab.Intersects(bb)) now[(a.id, b.id)] = (a, b);
                }
            var before = touching;
            touching = now;
            foreach (var kv in now) Contact(kv.Value.a, kv.Value.b, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && Live(kv.Value.a) && Live(kv.Value.b)) Contact(kv.Value.a, kv.Value.b, "Exit");
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // Unity also sends OnCollisionExit, which this stub drops.
            if (!trigger && phase == "Exit") return;
            string m = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Notify(a.gameObject, m, trigger ? (object)b : new Collision());
            Notify(b.gameObject, m, trigger ? (object)a : new Collision());
        }

        static void Notify(GameObject g, string message, object arg)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b && b.live) Engine.Send(b, message, arg);
        }
    }
}
