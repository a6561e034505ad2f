// Plain 2D physics stand-in (UnityEngine 2D physics): a Rigidbody2D's velocity moves it each fixed step (plus gravity
// times gravityScale when not kinematic); overlaps and trigger/collision messages use colliders' x/y bounds
// (position + offset and size/radius scaled by lossyScale). Written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        internal Vector2 pendingVelocityChange;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            float m = Mathf.Max(mass, 1e-7f);
            pendingVelocityChange += mode == ForceMode2D.Force ? force / m * Time.fixedDeltaTime : force / m;
        }

        void Awake() { Physics2D.Hook(); }
    }

    public partial class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal virtual Vector2 LocalSize { get { return Vector2.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                Vector3 center = transform.TransformPoint(offset);
                // The size is not turned by the transform's rotation, so a rotated box keeps its
                // unrotated extents, where Unity's bounds enclose the rotated shape.
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }

        internal bool Live { get { return !destroyed && enabled && gameObject != null && !gameObject.destroyed && gameObject.activeInHierarchy; } }

        internal bool Overlaps(Collider2D other)
        {
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        // Fills results with the colliders overlapping this one; returns how many were written.
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int n = 0;
            foreach (var c in Physics2D.LiveColliders())
            {
                if (n >= results.Length) break;
                if (c == this || c.isTrigger && !contactFilter.useTriggers) continue;
                if (contactFilter.useLayerMask && (contactFilter.layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Overlaps(c)) results[n++] = c;
            }
            return n;
        }

        void Awake() { Physics2D.Hook(); }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }

    /// <summary>
    /// Carries nothing: collision messages here give no collider, object or contacts, unlike
    /// Unity's Collision2D.
    /// </summary>
    public class Collision2D { }

    public partial class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        internal static void Hook() { Engine.FixedStepped -= Step; Engine.FixedStepped += Step; }

        internal static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var g in Engine.AllGameObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is Collider2D col && col.Live) list.Add(col);
            return list;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var g in Engine.AllGameObjects().Where(g => g.activeInHierarchy))
                foreach (var rb in g.components.OfType<Rigidbody2D>().Where(r => !r.destroyed).ToList())
                {
                    Vector2 v = rb.velocity;
                    if (!rb.isKinematic) v += rb.pendingVelocityChange + gravity * (rb.gravityScale * dt);
                    rb.pendingVelocityChange = Vector2.zero;
                    rb.velocity = v;
                    // Nothing blocks the move, so bodies pass through every collider and each
                    // other, where Unity's 2D solver would stop them.
                    if (v != Vector2.zero) rb.transform.position += new Vector3(v.x, v.y, 0f) * dt;
                }

            var colliders = LiveColliders();
            var rbs = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (rbs[i] == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    // Layer collision settings are not checked here, so colliders on layers that
                    // Unity would be set to ignore still make contact.
                    if (i == j || rbs[j] != null && j < i || rbs[j] == rbs[i]) continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && rbs[i].isKinematic && (rbs[j] == null || rbs[j].isKinematic)) continue;
                    if (!a.Overlaps(b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b, trigger);
                }
            }
            var old = contacts;
            contacts = now;
            // Colliders disabled, deactivated or destroyed while touching get no exit message (as in Unity).
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key) && pair.Value.a.Live && pair.Value.b.Live)
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            // Only Enter and Exit messages go out; Unity also sends OnCollisionStay2D or
            // OnTriggerStay2D while a pair keeps touching.
            foreach (var pair in now)
                if (!old.ContainsKey(pair.Key))
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
        }

        static void Notify((Collider2D a, Collider2D b, bool trigger) pair, string message)
        {
            Send(pair.a, pair.b, message, pair.trigger);
            Send(pair.b, pair.a, message, pair.trigger);
        }

        static void Send(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self.destroyed || self.gameObject == null || self.gameObject.destroyed) return;
            object arg = trigger ? (object)other : new Collision2D();
            var rb = self.attachedRigidbody;
            Physics.SendTo(self.gameObject, message, arg);
            if (rb != null && rb.gameObject != self.gameObject) Physics.SendTo(rb.gameObject, message, arg);
        }
    }
}
