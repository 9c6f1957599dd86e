// Stands in for Unity's engine: 2D colliders, overlap queries, rigidbodies, fixed joints and trigger messages (no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        public Collider2D() => all.Add(this);
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Component k in t.gameObject.comps) if (k is Rigidbody2D r) return r;
                return null;
            }
        }
        internal virtual Shape Shape => default;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal bool Live => enabled && go.Live;
    }

    internal struct Shape
    {
        public Vector2 c, h;
        public float r;
        public bool circle;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box is axis-aligned and ignores rotation, unlike Unity, which rotates box colliders
        /// with their transform.
        /// </summary>
        internal override Shape Shape { get { Vector3 s = transform.lossyScale; return new Shape { c = Center, h = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2 }; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape Shape { get { Vector3 s = transform.lossyScale; return new Shape { c = Center, r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), circle = true }; } }
    }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        public Rigidbody2D() => all.Add(this);
        public float mass = 1, gravityScale = 1, angularVelocity;
        public bool isKinematic;
        [NonSerialized] Vector2 v, force;
        [NonSerialized] float torque;
        [NonSerialized] bool asleep;
        [NonSerialized] Vector2? target;
        public Vector2 velocity { get => v; set { v = value; asleep = false; } }
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public void Sleep() { asleep = true; v = force = Vector2.zero; angularVelocity = torque = 0; }
        public void MovePosition(Vector2 p) { target = p; asleep = false; }
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            asleep = false;
            if (mode == ForceMode2D.Force) force += f; else v += f / mass;
        }
        public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)f, mode);
        public void AddTorque(float t)
        {
            asleep = false;
            torque += t;
        }

        internal void Integrate(float dt)
        {
            if (target.HasValue) { position = target.Value; target = null; return; }
            if (asleep) return;
            if (!isKinematic)
            {
                v += (Physics2D.gravity * gravityScale + force / mass) * dt;
                // Torque is divided by mass here, unlike Unity, which divides it by the body's
                // rotational inertia.
                angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
            }
            force = Vector2.zero;
            torque = 0;
            position += v * dt;
            if (angularVelocity != 0) transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angularVelocity * dt);
        }
    }

    public class FixedJoint2D : Behaviour
    {
        internal static readonly List<FixedJoint2D> all = new List<FixedJoint2D>();
        public FixedJoint2D() => all.Add(this);
        Rigidbody2D connected;
        Vector2 offset;
        public Rigidbody2D connectedBody
        {
            get => connected;
            set { connected = value; if (value && GetComponent<Rigidbody2D>() is Rigidbody2D b) offset = b.position - value.position; }
        }
        internal void Hold()
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            if (!connected || !body) return;
            body.position = connected.position + offset;
            body.velocity = connected.velocity;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders(int ignoredLayer = 2)
        {
            Collider2D.all.RemoveAll(c => c.dead);
            return Collider2D.all.Where(c => c.Live && c.gameObject.layer != ignoredLayer).ToArray();
        }
        static Collider2D[] Find(Shape area) => Colliders().Where(c => Hit(c.Shape, area)).OrderBy(c => c.transform.position.z).ToArray();

        public static Collider2D[] OverlapPointAll(Vector2 point) => Find(new Shape { c = point, circle = true });
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Find(new Shape { c = point, r = radius, circle = true });
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b) =>
            Find(new Shape { c = (a + b) / 2, h = new Vector2(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y)) / 2 });

        static bool Hit(Shape s, Vector2 p, float r)
        {
            if (s.circle) return (s.c - p).magnitude <= s.r + r;
            return (p - new Vector2(Math.Clamp(p.x, s.c.x - s.h.x, s.c.x + s.h.x), Math.Clamp(p.y, s.c.y - s.h.y, s.c.y + s.h.y))).magnitude <= r;
        }

        static bool Hit(Shape a, Shape b) => a.circle ? Hit(b, a.c, a.r) : b.circle ? Hit(a, b.c, b.r)
            : Math.Abs(a.c.x - b.c.x) <= a.h.x + b.h.x && Math.Abs(a.c.y - b.c.y) <= a.h.y + b.h.y;

        internal static void Step(float dt)
        {
            Rigidbody2D.all.RemoveAll(b => b.dead);
            foreach (Rigidbody2D b in Rigidbody2D.all.Where(b => b.go.Live).ToArray()) b.Integrate(dt);
            FixedJoint2D.all.RemoveAll(j => j.dead);
            foreach (FixedJoint2D j in FixedJoint2D.all.Where(j => j.enabled && j.go.Live).ToArray()) j.Hold();
            Collider2D[] all = Colliders(-1);
            Shape[] shapes = all.Select(c => c.Shape).ToArray();
            Rigidbody2D[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                if (bodies[i] != null)
                    for (int j = 0; j < all.Length; j++)
                        if (bodies[i] != bodies[j] && (all[i].isTrigger || all[j].isTrigger) && (bodies[j] == null || j > i) && Hit(shapes[i], shapes[j]))
                            now.Add((all[i], all[j]));
            // Only OnTriggerEnter2D is sent in this stub, unlike Unity, which also sends
            // OnTriggerStay2D and OnTriggerExit2D.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToArray())
            {
                Enter(a, b, a.attachedRigidbody);
                Enter(b, a, b.attachedRigidbody);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider2D self, Collider2D other, Rigidbody2D body)
        {
            if (!self.gameObject.Live) return;
            Send(self.gameObject, other);
            if (body != null && body.gameObject != self.gameObject) Send(body.gameObject, other);
        }

        static void Send(GameObject g, Collider2D other)
        {
            foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray()) Host.Call(m, "OnTriggerEnter2D", other);
        }
    }
}
