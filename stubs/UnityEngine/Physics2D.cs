// Stand-in for Unity's 2D physics (UnityEngine): plain integration and axis-aligned box overlaps
// giving Enter/Stay/Exit messages, not a physics engine (no collision response, rotation ignored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Simulate call first moves every live body, then recomputes which collider pairs
    /// overlap, needing at least one body per pair. It diffs that set against the previous call's
    /// to send Enter, Stay and Exit messages to both sides and to their bodies' objects. Raycast
    /// tests the same boxes. Contacts live in one static dictionary that Host.Reset clears through
    /// ResetWorld.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] bool moving;
        [NonSerialized] Vector2 moveTo;

        // A force acts over one fixed step of 0.02 s.
        public void AddForce(Vector2 force)
        {
            // In Unity an added force is accumulated and applied at the next physics step. Here
            // velocity changes at once, so reading velocity right after AddForce already shows it,
            // and the 0.02 is fixed rather than following Time.fixedDeltaTime.
            velocity.x += force.x / mass * 0.02f;
            velocity.y += force.y / mass * 0.02f;
        }

        public void MovePosition(Vector2 position)
        {
            moving = true;
            moveTo = position;
        }

        /// <summary>
        /// Integrates once per Simulate call with the dt it receives, where Unity by default
        /// advances bodies on its fixed timestep.
        /// </summary>
        internal void Step(float dt)
        {
            bool mv = moving;
            moving = false;
            if (!simulated) return;
            bool fx = (constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
            bool fy = (constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
            Vector3 p = transform.position;
            if (mv) {
                if (!fx) p.x = moveTo.x;
                if (!fy) p.y = moveTo.y;
            } else {
                velocity.x += Physics2D.gravity.x * gravityScale * dt;
                velocity.y += Physics2D.gravity.y * gravityScale * dt;
                if (fx) velocity.x = 0;
                if (fy) velocity.y = 0;
                p.x += velocity.x * dt;
                p.y += velocity.y * dt;
            }
            transform.position = p;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        [NonSerialized] int id;
        static int lastId;

        internal int Id => id != 0 ? id : (id = ++lastId);

        // The nearest Rigidbody2D on this object or a parent (Unity's attachedRigidbody).
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent) {
                var rb = t.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        internal virtual void Box(out Vector2 min, out Vector2 max)
        {
            min = max = Center();
        }

        internal Vector2 Center()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 c = Center();
            Vector3 s = transform.lossyScale;
            float hx = size.x * Math.Abs(s.x) / 2, hy = size.y * Math.Abs(s.y) / 2;
            min = new Vector2(c.x - hx, c.y - hy);
            max = new Vector2(c.x + hx, c.y + hy);
        }
    }

    // Describes the other side of a contact; gameObject/transform are its body's when it has one.
    public class Collision2D
    {
        readonly Rigidbody2D body;
        public Collider2D collider { get; }
        public GameObject gameObject => body != null ? body.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;

        internal Collision2D(Collider2D other)
        {
            collider = other;
            body = other.Body();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // Pairs in contact after the last step, keyed by (lower id, higher id, trigger).
        static Dictionary<(int, int, bool), (Collider2D a, Collider2D b)> contacts = new();

        internal static void ResetWorld() => contacts.Clear();

        // The first collider along the ray (a zero direction tests the origin point). The default
        // mask skips layer 2 (Ignore Raycast), as Unity's DefaultRaycastLayers does.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            var hit = new RaycastHit2D();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = len > 0 ? direction.x / len : 0, dy = len > 0 ? direction.y / len : 0;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out Vector2 min, out Vector2 max);
                float t0 = 0, t1 = len > 0 ? distance : 0;
                if (!Slab(origin.x, dx, min.x, max.x, ref t0, ref t1)
                    || !Slab(origin.y, dy, min.y, max.y, ref t0, ref t1)) continue;
                if (t0 < best) {
                    best = t0;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        static bool Live(GameObject go) => go != null && go.IsLive && go.activeInHierarchy;

        // Enabled colliders on live active objects, leaving out those of unsimulated bodies.
        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in new List<GameObject>(World.Objects)) {
                if (!Live(go)) continue;
                foreach (var c in go.GetComponents<Collider2D>()) {
                    if (c == null || !c.enabled) continue;
                    var rb = c.Body();
                    if (rb == null || rb.simulated) list.Add(c);
                }
            }
            return list;
        }

        internal static void Simulate(float dt)
        {
            foreach (var go in new List<GameObject>(World.Objects))
                if (Live(go))
                    foreach (var rb in go.GetComponents<Rigidbody2D>()) rb.Step(dt);

            var cols = Colliders();
            var boxes = new (Vector2 min, Vector2 max)[cols.Count];
            for (int i = 0; i < cols.Count; i++) cols[i].Box(out boxes[i].min, out boxes[i].max);
            var now = new Dictionary<(int, int, bool), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++) {
                for (int j = i + 1; j < cols.Count; j++) {
                    Collider2D a = cols[i], b = cols[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    Rigidbody2D ra = a.Body(), rb = b.Body();
                    if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
                    if (boxes[i].min.x >= boxes[j].max.x || boxes[j].min.x >= boxes[i].max.x
                        || boxes[i].min.y >= boxes[j].max.y || boxes[j].min.y >= boxes[i].max.y) continue;
                    if (a.Id > b.Id) (a, b) = (b, a);
                    now[(a.Id, b.Id, a.isTrigger || b.isTrigger)] = (a, b);
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key)) Notify(kv.Value.a, kv.Value.b, kv.Key.Item3, "Exit");
            foreach (var kv in now)
                Notify(kv.Value.a, kv.Value.b, kv.Key.Item3, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Tell(a, b, msg, trigger);
            Tell(b, a, msg, trigger);
        }

        // Sends to the collider's object and, when the body sits on another object, to that too.
        static void Tell(Collider2D self, Collider2D other, string msg, bool trigger)
        {
            object arg = trigger ? other : new Collision2D(other);
            GameObject go = self.gameObject;
            if (Live(go)) World.Send(go, msg, arg);
            var body = self.Body();
            if (body != null && !ReferenceEquals(body.gameObject, go) && Live(body.gameObject))
                World.Send(body.gameObject, msg, arg);
        }
    }
}
