// Stand-in for UnityEngine.Physics2D: a plain AABB world that moves bodies, keeps them out of blocks and sends contact messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        const float Gravity = -9.81f;
        // Shapes this close still touch, so a body resting on a block stays in contact.
        const float TouchSlop = 0.01f;

        // The layer collision matrix: bit b of ignoredLayers[a] set = layers a and b never touch.
        static readonly int[] ignoredLayers = new int[32];

        // Pairs touching after the last step.
        static Dictionary<Pair, Contact> contacts = new Dictionary<Pair, Contact>();

        public static Vector2 gravity { get { return new Vector2(0f, Gravity); } }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers[layer1] |= 1 << layer2;
            ignoredLayers[layer2] |= 1 << layer1;
        }

        // The nearest enabled solid collider in layerMask along the ray; a ray starting inside one hits it at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = new Vector2(direction.x / length, direction.y / length);

            float best = float.PositiveInfinity;
            foreach (Collider2D c in Host.ActiveComponents<Collider2D>())
            {
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 min, max;
                c.GetBounds(out min, out max);
                float t;
                if (RayBox(origin, d, min, max, out t) && t <= distance && t < best)
                {
                    best = t;
                    Rigidbody2D body = c.GetComponentInParent<Rigidbody2D>();
                    hit.collider = c;
                    hit.point = new Vector2(origin.x + d.x * t, origin.y + d.y * t);
                    hit.transform = body != null ? body.transform : c.transform;
                }
            }
            return hit;
        }

        // One physics step: move the bodies, push non-kinematic ones out of fixed solids, then send contact messages.
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.ActiveComponents<Rigidbody2D>())
            {
                Vector2 v = body.velocity;
                if (!body.isKinematic)
                {
                    v = new Vector2(v.x, v.y + Gravity * dt);
                    body.velocity = v;
                }
                if (v.x != 0f || v.y != 0f)
                {
                    body.transform.position = body.transform.position + new Vector3(v.x * dt, v.y * dt, 0f);
                }
            }

            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D c in Host.ActiveComponents<Collider2D>())
            {
                shapes.Add(new Shape(c, c.GetComponentInParent<Rigidbody2D>()));
            }

            PushOut(shapes);

            foreach (Shape s in shapes)
            {
                s.collider.GetBounds(out s.min, out s.max);
            }

            Dictionary<Pair, Contact> now = new Dictionary<Pair, Contact>();
            List<Contact> entered = new List<Contact>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape b = shapes[j];
                    // At least one side needs a body (Unity's rule), and colliders of one body never touch.
                    if (a.body == null && b.body == null) continue;
                    if ((object)a.body == (object)b.body) continue;
                    if (Ignored(a.collider, b.collider)) continue;
                    // Solid contacts need a dynamic body on one side: a kinematic one meets blocks and kinematic bodies silently.
                    if (!a.collider.isTrigger && !b.collider.isTrigger && !Dynamic(a.body) && !Dynamic(b.body)) continue;
                    if (a.min.x > b.max.x + TouchSlop || b.min.x > a.max.x + TouchSlop) continue;
                    if (a.min.y > b.max.y + TouchSlop || b.min.y > a.max.y + TouchSlop) continue;

                    Pair key = new Pair(a.collider, b.collider);
                    Contact contact;
                    if (!contacts.TryGetValue(key, out contact))
                    {
                        contact = new Contact { a = a.collider, b = b.collider, isTrigger = a.collider.isTrigger || b.collider.isTrigger };
                        entered.Add(contact);
                    }
                    contact.bodyA = a.body;
                    contact.bodyB = b.body;
                    now[key] = contact;
                }
            }

            List<Contact> exited = new List<Contact>();
            foreach (KeyValuePair<Pair, Contact> old in contacts)
            {
                if (old.Value.isTrigger && !now.ContainsKey(old.Key)) exited.Add(old.Value);
            }
            contacts = now;

            // Messages go out after the step, to objects still active.
            foreach (Contact c in entered)
            {
                if (c.isTrigger)
                {
                    Send(c.a, c.bodyA, "OnTriggerEnter2D", c.b);
                    Send(c.b, c.bodyB, "OnTriggerEnter2D", c.a);
                }
                else
                {
                    Send(c.a, c.bodyA, "OnCollisionEnter2D", new Collision2D(c.b, c.bodyB));
                    Send(c.b, c.bodyB, "OnCollisionEnter2D", new Collision2D(c.a, c.bodyA));
                }
            }
            foreach (Contact c in exited)
            {
                Send(c.a, c.bodyA, "OnTriggerExit2D", c.b);
                Send(c.b, c.bodyB, "OnTriggerExit2D", c.a);
            }
        }

        // A non-kinematic body overlapping a solid collider that has no body (or a kinematic one) moves out
        // along the shortest axis and loses its velocity into it on that axis.
        static void PushOut(List<Shape> shapes)
        {
            foreach (Shape d in shapes)
            {
                if (d.body == null || d.body.isKinematic || d.collider.isTrigger) continue;
                foreach (Shape s in shapes)
                {
                    if (s.collider.isTrigger || (object)s.body == (object)d.body) continue;
                    if (s.body != null && !s.body.isKinematic) continue;
                    if (Ignored(d.collider, s.collider)) continue;

                    Vector2 dMin, dMax, sMin, sMax;
                    d.collider.GetBounds(out dMin, out dMax);
                    s.collider.GetBounds(out sMin, out sMax);
                    float left = dMax.x - sMin.x, right = sMax.x - dMin.x;
                    float down = dMax.y - sMin.y, up = sMax.y - dMin.y;
                    if (left <= 0f || right <= 0f || down <= 0f || up <= 0f) continue;

                    float dx = left < right ? -left : right;
                    float dy = down < up ? -down : up;
                    Transform t = d.body.transform;
                    Vector2 v = d.body.velocity;
                    if (Math.Abs(dx) < Math.Abs(dy))
                    {
                        t.position = t.position + new Vector3(dx, 0f, 0f);
                        if (v.x * dx < 0f) d.body.velocity = new Vector2(0f, v.y);
                    }
                    else
                    {
                        t.position = t.position + new Vector3(0f, dy, 0f);
                        if (v.y * dy < 0f) d.body.velocity = new Vector2(v.x, 0f);
                    }
                }
            }
        }

        static bool Dynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return (ignoredLayers[la] & (1 << lb)) != 0;
        }

        // Slab test; t is the distance to the entry point, 0 when the origin is inside.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            t = 0f;
            if (!Slab(o.x, d.x, min.x, max.x, ref tMin, ref tMax)) return false;
            if (!Slab(o.y, d.y, min.y, max.y, ref tMin, ref tMax)) return false;
            t = tMin;
            return true;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        // The message goes to the scripts on the collider's object and on its body's object.
        static void Send(Collider2D c, Rigidbody2D body, string message, object arg)
        {
            GameObject own = c != null ? c.gameObject : null;
            if (own != null && own.activeInHierarchy) own.SendMessageToScripts(message, arg);
            if (body != null && body.gameObject != own && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessageToScripts(message, arg);
            }
        }

        class Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 min, max;

            public Shape(Collider2D collider, Rigidbody2D body)
            {
                this.collider = collider;
                this.body = body;
            }
        }

        class Contact
        {
            public Collider2D a, b;
            public Rigidbody2D bodyA, bodyB;
            public bool isTrigger;
        }

        // An unordered pair of colliders, compared by reference.
        struct Pair : IEquatable<Pair>
        {
            readonly Collider2D a, b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
