// Stand-in for the game engine, written from this project's calls: plain 2D physics. Bodies move by
// their velocity each step; colliders are boxes of their object's localScale; overlaps that begin send
// OnTriggerEnter2D or OnCollisionEnter2D, and solid ones push the bodies apart and reverse them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bodies move by their velocity alone, so gravity, mass and rotation play no part and
    /// Continuous detection changes nothing, unlike Unity, where gravity pulls dynamic bodies and
    /// continuous mode keeps fast bodies from passing through colliders.
    /// </summary>
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public enum RigidbodyConstraints2D { None, FreezeRotation }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float angularVelocity;
        public bool simulated = true;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        internal ContactPoint2D contact;

        /// <summary>The other object.</summary>
        public GameObject gameObject { get; internal set; }

        /// <summary>The receiver's own collider.</summary>
        public Collider2D otherCollider { get; internal set; }

        /// <summary>
        /// The index is ignored and the single midpoint contact comes back, unlike Unity, which
        /// returns the contact at that index.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            foreach (var pair in new[] { (a, b), (b, a) })
            {
                if (ignore) ignored.Add(pair);
                else ignored.Remove(pair);
            }
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody2D>().Where(r => r.simulated))
                rb.transform.position += (Vector3)(rb.linearVelocity * dt);
            var colliders = Engine.Live<Collider2D>().Where(Counts).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    if ((ra == null && rb == null) || ignored.Contains((a, b)) || !Counts(a) || !Counts(b)) continue;
                    Vector2 pa = a.transform.position, pb = b.transform.position, d = pb - pa;
                    float px = (Math.Abs(a.transform.localScale.x) + Math.Abs(b.transform.localScale.x)) / 2 - Math.Abs(d.x);
                    float py = (Math.Abs(a.transform.localScale.y) + Math.Abs(b.transform.localScale.y)) / 2 - Math.Abs(d.y);
                    if (px <= 0 || py <= 0) continue;
                    now.Add((a, b));
                    bool begins = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!begins) continue;
                        // Only the enter message is sent: unlike Unity, no OnTriggerStay2D or
                        // OnTriggerExit2D follows while the overlap lasts or when it ends.
                        Engine.Message(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Message(b.gameObject, "OnTriggerEnter2D", a);
                        continue;
                    }
                    Separate(ra, rb, px < py ? new Vector2(d.x < 0 ? -px : px, 0) : new Vector2(0, d.y < 0 ? -py : py));
                    if (!begins) continue;
                    var contact = new ContactPoint2D { point = (pa + pb) * 0.5f };
                    Engine.Message(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, otherCollider = a, contact = contact });
                    Engine.Message(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, otherCollider = b, contact = contact });
                }
            }
            touching = now;
        }

        /// <summary>A collider counts while enabled on an active object whose body, if any, is simulated.</summary>
        private static bool Counts(Collider2D c) =>
            c && c.enabled && c.gameObject.activeInHierarchy && (c.GetComponent<Rigidbody2D>()?.simulated ?? true);

        /// <summary>
        /// Moves the bodies apart by the overlap (from a to b), shared among those that move, and
        /// reverses each body's velocity on that axis where it heads into the other.
        /// </summary>
        private static void Separate(Rigidbody2D ra, Rigidbody2D rb, Vector2 overlap)
        {
            var bodies = new[] { (body: ra, sign: -1f), (body: rb, sign: 1f) }.Where(x => x.body != null).ToList();
            var movers = bodies.Where(x => x.body.linearVelocity != Vector2.zero).ToList();
            if (movers.Count == 0) movers = bodies;
            foreach (var (body, sign) in movers) body.transform.position += (Vector3)(overlap * (sign / movers.Count));
            foreach (var (body, sign) in bodies)
            {
                Vector2 v = body.linearVelocity;
                if (v.x * overlap.x * sign < 0) v.x = -v.x;
                if (v.y * overlap.y * sign < 0) v.y = -v.y;
                body.linearVelocity = v;
            }
        }
    }
}
