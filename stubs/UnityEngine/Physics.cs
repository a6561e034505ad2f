// Plain physics stand-in (UnityEngine 3D physics): a Rigidbody's velocity moves it each fixed step (plus gravity when
// useGravity and not kinematic, stopped on the top of a non-trigger collider below it, where friction slows it);
// raycasts and trigger/collision messages use colliders' world bounds (axis-aligned boxes from center/size/radius/height
// and the transform). Written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        // World axis-aligned box of the (rotated, scaled) local box.
        public Bounds bounds
        {
            // The box is computed even for a disabled collider or an inactive object, while Unity
            // gives an empty box then.
            get
            {
                Bounds local = LocalBox;
                Vector3 e = Vector3.Scale(local.extents, transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                Vector3 w = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(transform.TransformPoint(local.center), w * 2f);
            }
        }

        internal bool Live { get { return !destroyed && enabled && gameObject != null && !gameObject.destroyed && gameObject.activeInHierarchy; } }

        void Awake() { Physics.Hook(); }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBox
        {
            get
            {
                Vector3 size = Vector3.one * (2f * radius);
                size[direction] = Mathf.Max(height, 2f * radius);
                return new Bounds(center, size);
            }
        }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>
        /// angularVelocity is stored but never turns the body, and the rotation flags in
        /// constraints have no effect, since Move only changes position; Unity integrates rotation
        /// too.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        internal Vector3 pendingVelocityChange;
        internal bool hasMove;
        internal Vector3 movePosition;
        // Where the last step left the body: a transform found elsewhere was moved since (a teleport).
        internal Vector3 stepPosition;

        // A kinematic body gets there at the next fixed step; any other is put there at once, as in Unity,
        // unless its transform was moved since the last step: that move is synced over it at the step.
        public void MovePosition(Vector3 position)
        {
            if (!isKinematic) { if (transform.position == stepPosition) transform.position = stepPosition = position; return; }
            movePosition = position;
            hasMove = true;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = Mathf.Max(mass, 1e-7f);
            switch (mode)
            {
                case ForceMode.Force: pendingVelocityChange += force / m * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: pendingVelocityChange += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: pendingVelocityChange += force / m; break;
                default: pendingVelocityChange += force; break;
            }
        }

        void Awake() { Physics.Hook(); }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { var rb = rigidbody; return rb != null ? rb.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    /// <summary>
    /// Only normal and distance are filled, while Unity's hit also carries the point, the collider,
    /// the transform and more.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    // Joints keep their settings only; nothing is solved.
    public partial class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public bool enablePreprocessing { get; set; } = true;
    }

    public partial class CharacterJoint : Joint { }

    public partial class ConfigurableJoint : Joint
    {
        public Vector3 secondaryAxis { get; set; } = Vector3.up;
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
    }

    public partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        // Overlapping pairs of the last step, keyed by the colliders' instance ids (lower first).
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
        const float GroundTolerance = 0.05f;
        const float Friction = 0.6f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            if (direction == Vector3.zero) return false;
            Vector3 dir = direction.normalized;
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            bool found = false;
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !hitTriggers) continue;
                // Each collider counts as its world axis-aligned box, so a ray can hit the empty
                // corners of a rotated box or around a capsule, which Unity's exact shapes would
                // miss.
                if (RayBox(origin, dir, c.bounds, out float dist, out Vector3 normal) && dist <= maxDistance && (!found || dist < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { normal = normal, distance = dist };
                    found = true;
                }
            }
            return found;
        }

        // Slab test; a ray starting inside a box does not hit it (as in Unity).
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist, out Vector3 normal)
        {
            dist = 0; normal = Vector3.zero;
            if (b.Contains(o)) return false;
            Vector3 mn = b.min, mx = b.max;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = Vector3.zero;
                    normal[i] = d[i] > 0 ? -1f : 1f;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMin < 0) return false;
            dist = tMin;
            return true;
        }

        // Subscribes the step to the frame loop exactly once (Engine.Reset clears the event; colliders and bodies re-hook on Awake).
        internal static void Hook() { Engine.FixedStepped -= Step; Engine.FixedStepped += Step; }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.AllGameObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static bool Ignored(Collider a, Collider b) { return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = LiveColliders();
            var bodies = new List<Rigidbody>();
            foreach (var g in Engine.AllGameObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is Rigidbody rb && !rb.destroyed) bodies.Add(rb);
            // Bodies move one at a time and exchange no momentum: a body may land on another's
            // top, but neither pushes the other as Unity's solver would.
            foreach (var rb in bodies) Move(rb, colliders, dt);
            UpdateContacts(colliders);
        }

        static void Move(Rigidbody rb, List<Collider> colliders, float dt)
        {
            Transform t = rb.transform;
            // Transform changes are synced to the body before the step, so a transform moved since the
            // last step keeps its place over a MovePosition asked for before the sync.
            bool hadMove = rb.hasMove && t.position == rb.stepPosition;
            rb.hasMove = false;
            if (rb.isKinematic)
            {
                // A kinematic body has no velocity of its own; only MovePosition and the transform move it.
                rb.velocity = Vector3.zero;
                rb.pendingVelocityChange = Vector3.zero;
                if (hadMove) t.position = rb.movePosition;
                rb.stepPosition = t.position;
                return;
            }
            Vector3 v = rb.velocity + rb.pendingVelocityChange + (rb.useGravity ? gravity * dt : Vector3.zero);
            rb.pendingVelocityChange = Vector3.zero;
            var c = rb.constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;

            Vector3 before = t.position;
            // Only a downward move onto a collider's top is stopped below; sideways and upward
            // moves pass through colliders, which Unity would block, and nothing bounces.
            Vector3 after = before + v * dt;

            // Stop on the top of a non-trigger collider below: the body's bottom may not pass through it.
            var own = colliders.Where(col => !col.isTrigger && col.attachedRigidbody == rb).ToList();
            float offset = own.Count > 0 ? own.Min(col => col.bounds.min.y) - before.y : 0f;
            float oldBottom = before.y + offset, newBottom = after.y + offset;
            float? top = null;
            foreach (var g in colliders)
            {
                if (g.isTrigger || g.attachedRigidbody == rb || own.Any(o => Ignored(o, g))) continue;
                Bounds b = g.bounds;
                float gt = b.max.y;
                if (after.x < b.min.x || after.x > b.max.x || after.z < b.min.z || after.z > b.max.z) continue;
                if (gt <= oldBottom + GroundTolerance && gt > newBottom && (top == null || gt > top)) top = gt;
            }
            if (top != null)
            {
                after.y = top.Value - offset;
                if (v.y < 0) v.y = 0;
                // Ground friction (Unity's default 0.6): the speed along the ground that nothing drives any more dies away.
                Vector3 flat = Vector3.MoveTowards(new Vector3(v.x, 0, v.z), Vector3.zero, Friction * -gravity.y * dt);
                v = new Vector3(flat.x, v.y, flat.z);
            }
            rb.velocity = v;
            t.position = after;
            rb.stepPosition = after;
        }

        static void UpdateContacts(List<Collider> colliders)
        {
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            var rbs = colliders.Select(col => col.attachedRigidbody).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (rbs[i] == null) continue;
                Collider a = colliders[i];
                Bounds ab = a.bounds;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (i == j || rbs[j] != null && j < i) continue; // body-body pairs once
                    Collider b = colliders[j];
                    if (rbs[j] == rbs[i] || Ignored(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && rbs[i].isKinematic && (rbs[j] == null || rbs[j].isKinematic)) continue;
                    // Pairs come from world boxes, not exact shapes, so a capsule or a rotated box
                    // can enter contact before Unity would report it.
                    if (!ab.Intersects(b.bounds)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = (a, b, trigger);
                }
            }
            var old = contacts;
            contacts = now;
            // Colliders disabled, deactivated or destroyed while touching get no exit message (as in Unity).
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key) && pair.Value.a.Live && pair.Value.b.Live)
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerExit" : "OnCollisionExit");
            // Only Enter and Exit messages are sent; Unity also sends OnCollisionStay or
            // OnTriggerStay at each step while a pair keeps touching.
            foreach (var pair in now)
                if (!old.ContainsKey(pair.Key))
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        static void Notify((Collider a, Collider b, bool trigger) pair, string message)
        {
            Send(pair.a, pair.b, message, pair.trigger);
            Send(pair.b, pair.a, message, pair.trigger);
        }

        // Sends to the collider's object and to its rigidbody's object when that is another one.
        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self.destroyed || self.gameObject == null || self.gameObject.destroyed) return;
            object arg = trigger ? (object)other : new Collision(other);
            var rb = self.attachedRigidbody;
            SendTo(self.gameObject, message, arg);
            if (rb != null && rb.gameObject != self.gameObject) SendTo(rb.gameObject, message, arg);
        }

        internal static void SendTo(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallMessage(mb, message, arg);
        }
    }
}
