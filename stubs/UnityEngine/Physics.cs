// Stand-in for Unity's physics (not Unity's code; no PhysX here): UnityEngine.Rigidbody, Collider, SphereCollider,
// BoxCollider (axis-aligned, rotation ignored), Collision and Physics. One step a frame: gravity and velocity move the
// bodies, bodies are pushed out of static colliders, then trigger and collision enter/exit messages for pairs that
// began or stopped touching. Physics.OverlapSphere answers from the same shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A body of mass 1 under gravity (Unity's defaults).
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        // An impulse (the only mode) changes the velocity by force / mass at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored: every call adds force to velocity at once, which Unity does
            // only for Impulse and VelocityChange at mass 1; Unity's default Force mode spreads
            // the force over a physics step.
            if (!isKinematic) velocity += force;
        }

        /// <summary>
        /// This moves the transform at once, while Unity's MovePosition takes effect in the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentT)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal virtual bool GetShape(out Shape shape) { shape = default; return false; }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override bool GetShape(out Shape shape)
        {
            Vector3 s = transform.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            shape = new Shape { sphere = true, c = transform.position, r = radius * k };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetShape(out Shape shape)
        {
            Vector3 s = transform.lossyScale;
            // The box is centred on the transform's position, with no center offset and no
            // rotation, while Unity's BoxCollider has a center and turns with its object.
            shape = new Shape { c = transform.position, h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f };
            return true;
        }
    }

    // A sphere (centre c, radius r) or an axis-aligned box (centre c, half extents h) in world space.
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c, h;
        public float r;
    }

    // What OnCollisionEnter/Exit gets: the other side of the contact.
    public class Collision
    {
        readonly Collider collider;
        readonly Rigidbody rigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;

        internal Collision(Collider other, Rigidbody otherBody)
        {
            collider = other;
            rigidbody = otherBody;
        }
    }

    public static class Physics
    {
        const float Touch = 1e-3f; // touching within this counts as a contact
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static Dictionary<(long, long), (Collider a, Collider b)> contacts = new Dictionary<(long, long), (Collider, Collider)>();

        // Every enabled collider on an active scene object that touches the sphere, in creation order.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var probe = new Shape { sphere = true, c = position, r = radius };
            var found = new List<Collider>();
            foreach (Collider col in LiveColliders())
                if (col.GetShape(out Shape s) && Overlap(probe, s)) found.Add(col);
            return found.ToArray();
        }

        internal static void Clear() => contacts.Clear();

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Component c in Host.components)
                if (c is Collider col && col.enabled && !col.destroyed && col.gameObject.IsLive) list.Add(col);
            return list;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> all = LiveColliders();
            var bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (Collider col in all) bodyOf[col] = col.attachedRigidbody;
            List<Collider> statics = all.FindAll(col => !col.isTrigger && bodyOf[col] is null);

            foreach (Component c in Host.components.ToArray())
            {
                if (!(c is Rigidbody rb) || rb.isKinematic || rb.destroyed || !rb.gameObject.IsLive) continue;
                rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                foreach (Collider own in all)
                {
                    // Bodies are pushed out of static colliders only, so two bodies pass through
                    // each other here, whereas Unity separates them.
                    if (own.isTrigger || !ReferenceEquals(bodyOf[own], rb)) continue;
                    foreach (Collider stat in statics)
                    {
                        if (!own.GetShape(out Shape a) || !stat.GetShape(out Shape b)) continue;
                        Vector3 push = PushOut(a, b);
                        if (push.sqrMagnitude == 0f) continue;
                        rb.transform.position += push;
                        Vector3 n = push.normalized;
                        float into = Vector3.Dot(rb.velocity, n);
                        if (into < 0f) rb.velocity -= n * into;
                    }
                }
            }

            var now = new Dictionary<(long, long), (Collider a, Collider b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodyOf[a], rbB = bodyOf[b];
                    // A kinematic body still gets collision messages here against static colliders
                    // and other kinematic bodies; Unity sends collision messages for neither pair,
                    // only trigger messages when one side is a trigger.
                    if ((ra is null && rbB is null) || ReferenceEquals(ra, rbB)) continue;
                    if (a.GetShape(out Shape sa) && b.GetShape(out Shape sb) && Overlap(sa, sb)) now[(a.id, b.id)] = (a, b);
                }
            var previous = contacts;
            contacts = now;
            foreach (var pair in previous)
                if (!now.ContainsKey(pair.Key) && StillThere(pair.Value.a) && StillThere(pair.Value.b))
                    Notify(pair.Value.a, pair.Value.b, false);
            foreach (var pair in now)
                if (!previous.ContainsKey(pair.Key)) Notify(pair.Value.a, pair.Value.b, true);
        }

        // A pair whose collider was disabled, deactivated or destroyed is dropped without an exit message.
        static bool StillThere(Collider c) => !c.destroyed && c.enabled && c.gameObject.IsLive;

        static void Notify(Collider a, Collider b, bool enter)
        {
            if (a.isTrigger || b.isTrigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                Host.SendToObject(a.gameObject, message, b);
                Host.SendToObject(b.gameObject, message, a);
            }
            else
            {
                string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                Host.SendToObject(a.gameObject, message, new Collision(b, rb));
                Host.SendToObject(b.gameObject, message, new Collision(a, ra));
            }
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.c - b.c).magnitude <= a.r + b.r + Touch;
            if (a.sphere) return (a.c - Closest(a.c, b)).magnitude <= a.r + Touch;
            if (b.sphere) return (b.c - Closest(b.c, a)).magnitude <= b.r + Touch;
            return Math.Abs(a.c.x - b.c.x) <= a.h.x + b.h.x + Touch && Math.Abs(a.c.y - b.c.y) <= a.h.y + b.h.y + Touch
                && Math.Abs(a.c.z - b.c.z) <= a.h.z + b.h.z + Touch;
        }

        static Vector3 Closest(Vector3 p, Shape box) => new Vector3(
            Math.Clamp(p.x, box.c.x - box.h.x, box.c.x + box.h.x),
            Math.Clamp(p.y, box.c.y - box.h.y, box.c.y + box.h.y),
            Math.Clamp(p.z, box.c.z - box.h.z, box.c.z + box.h.z));

        // The shortest move of body shape a that takes it out of static shape b (zero if they do not overlap).
        static Vector3 PushOut(Shape a, Shape b)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.c - b.c;
                float dist = d.magnitude, depth = a.r + b.r - dist;
                if (depth <= 0f) return Vector3.zero;
                return (dist > 1e-6f ? d / dist : Vector3.up) * depth;
            }
            if (a.sphere)
            {
                Vector3 q = Closest(a.c, b), d = a.c - q;
                float dist = d.magnitude;
                if (dist > 1e-6f) return dist < a.r ? d / dist * (a.r - dist) : Vector3.zero;
                return BoxExit(a.c, b, a.r); // centre inside the box
            }
            if (b.sphere) return -PushOut(b, a);
            Vector3 delta = a.c - b.c;
            Vector3 over = new Vector3(a.h.x + b.h.x - Math.Abs(delta.x), a.h.y + b.h.y - Math.Abs(delta.y), a.h.z + b.h.z - Math.Abs(delta.z));
            if (over.x <= 0f || over.y <= 0f || over.z <= 0f) return Vector3.zero;
            if (over.y <= over.x && over.y <= over.z) return new Vector3(0f, delta.y < 0f ? -over.y : over.y, 0f);
            if (over.x <= over.z) return new Vector3(delta.x < 0f ? -over.x : over.x, 0f, 0f);
            return new Vector3(0f, 0f, delta.z < 0f ? -over.z : over.z);
        }

        // Out of a box through its nearest face, plus the margin.
        static Vector3 BoxExit(Vector3 p, Shape box, float margin)
        {
            Vector3 best = Vector3.zero;
            float bestDist = float.MaxValue;
            Vector3[] axes = { Vector3.up, Vector3.right, Vector3.forward };
            foreach (Vector3 n in axes)
                foreach (float sign in new[] { 1f, -1f })
                {
                    float toFace = Vector3.Dot(box.h, n) - sign * Vector3.Dot(p - box.c, n);
                    if (toFace < bestDist) { bestDist = toFace; best = n * sign * (toFace + margin); }
                }
            return best;
        }
    }
}
