// Stand-in for UnityEngine.Collider2D (2D physics), written from what src/ calls.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody => transform.InParents<Rigidbody2D>();

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        internal abstract Shape2D Shape();

        internal Vector2 WorldCenter(out Vector2 ax, out Vector2 ay, out Vector2 scale)
        {
            var t = transform;
            var s = t.lossyScale;
            scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            ax = ((Vector2)(t.rotation * Vector3.right)).normalized;
            ay = new Vector2(-ax.y, ax.x);
            var o = new Vector2(offset.x * s.x, offset.y * s.y);
            return (Vector2)t.position + ax * o.x + ay * o.y;
        }

        public Bounds bounds
        {
            get
            {
                var sh = Shape();
                Vector2 e = sh.circle ? new Vector2(sh.r, sh.r) : new Vector2(
                    Math.Abs(sh.ax.x) * sh.half.x + Math.Abs(sh.ay.x) * sh.half.y,
                    Math.Abs(sh.ax.y) * sh.half.x + Math.Abs(sh.ay.y) * sh.half.y);
                return new Bounds(new Vector3(sh.c.x, sh.c.y, transform.position.z), e * 2f);
            }
        }

        /// <summary>
        /// Tests the current shapes at the moment of the call; Unity's IsTouching reports contacts
        /// from the last physics step, so its answer changes only after the next simulation.
        /// </summary>
        public bool IsTouching(Collider2D other) => other != null && other != this && Live && other.Live && Shape2D.Overlap(Shape(), other.Shape());

        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results)
        {
            if (!Live) return 0;
            var body = attachedRigidbody;
            var sh = Shape();
            var type = results.GetType().GetElementType();
            int n = 0;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (n >= results.Length) break;
                if (c == this || !c.Live || !filter.Passes(c) || !type.IsInstanceOfType(c)) continue;
                if (body != null && c.attachedRigidbody == body) continue;
                if (Shape2D.Overlap(sh, c.Shape())) results[n++] = c;
            }
            return n;
        }
    }

    internal struct Shape2D
    {
        public bool circle;
        public Vector2 c, half, ax, ay;
        public float r;

        public static Shape2D Circle(Vector2 c, float r) => new Shape2D { circle = true, c = c, r = r };
        public static Shape2D Box(Vector2 c, Vector2 half, Vector2 ax, Vector2 ay) => new Shape2D { c = c, half = half, ax = ax, ay = ay };

        Vector2 Local(Vector2 p) { var d = p - c; return new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay)); }

        public bool Contains(Vector2 p)
        {
            if (circle) return (p - c).sqrMagnitude <= r * r;
            var l = Local(p);
            return Math.Abs(l.x) <= half.x && Math.Abs(l.y) <= half.y;
        }

        Vector2 Closest(Vector2 p)
        {
            var l = Local(p);
            l.x = Mathf.Clamp(l.x, -half.x, half.x);
            l.y = Mathf.Clamp(l.y, -half.y, half.y);
            return c + ax * l.x + ay * l.y;
        }

        float Project(Vector2 axis) => circle ? r : Math.Abs(Vector2.Dot(ax, axis)) * half.x + Math.Abs(Vector2.Dot(ay, axis)) * half.y;

        public static bool Overlap(Shape2D a, Shape2D b)
        {
            const float eps = 1e-4f;
            if (a.circle && b.circle) return (a.c - b.c).magnitude <= a.r + b.r + eps;
            if (a.circle) return (b.Closest(a.c) - a.c).magnitude <= a.r + eps;
            if (b.circle) return (a.Closest(b.c) - b.c).magnitude <= b.r + eps;
            foreach (var axis in new[] { a.ax, a.ay, b.ax, b.ay })
                if (Math.Abs(Vector2.Dot(b.c - a.c, axis)) > a.Project(axis) + b.Project(axis) + eps) return false;
            return true;
        }

        public bool Ray(Vector2 o, Vector2 d, float max, out float dist, out Vector2 normal)
        {
            dist = 0f;
            normal = -d;
            if (Contains(o)) return true;
            if (circle)
            {
                var m = o - c;
                float bq = Vector2.Dot(m, d), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
                if (disc < 0f) return false;
                dist = -bq - (float)Math.Sqrt(disc);
                if (dist < 0f || dist > max) return false;
                normal = (o + d * dist - c).normalized;
                return true;
            }
            var lo = Local(o);
            var ld = new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay));
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            var n = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (Math.Abs(lo[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                var s = -Math.Sign(ld[i]);
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    n = (i == 0 ? ax : ay) * s;
                }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f || tmin > max) return false;
            dist = tmin;
            normal = n;
            return true;
        }
    }
}
