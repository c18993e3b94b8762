// Stand-in for UnityEngine.Physics2D (2D physics), written from what src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;

        static List<(Collider2D a, Collider2D b, bool trigger)> contacts = new List<(Collider2D, Collider2D, bool)>();

        static List<Collider2D> Colliders(int mask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.Live && c.gameObject.InLayers(mask)).ToList();

        public static void Simulate(float step)
        {
            var all = Object.FindObjectsOfType(typeof(Component)); // one walk of the scene for every kind used below
            var bodies = all.OfType<Rigidbody2D>().Where(b => b.simulated).ToList();
            var colliders = all.OfType<Collider2D>().Where(c => c.Live).ToList();
            foreach (var e in all.OfType<Effector2D>())
            {
                if (!e.enabled) continue;
                var touched = new HashSet<Rigidbody2D>();
                // Every live collider on the effector's object applies the effector here, without
                // Unity's usedByEffector check. The touched set limits each body to one push per
                // effector per step.
                foreach (var own in e.GetComponents<Collider2D>())
                {
                    if (!own.Live) continue;
                    var sh = own.Shape();
                    foreach (var c in colliders)
                    {
                        var b = c.attachedRigidbody;
                        if (b != null && b.simulated && b.Dynamic && b != own.attachedRigidbody && Shape2D.Overlap(sh, c.Shape()) && touched.Add(b))
                            e.Apply(b, step);
                    }
                }
            }
            foreach (var f in all.OfType<ConstantForce2D>())
            {
                var b = f.GetComponent<Rigidbody2D>();
                if (!f.enabled || b == null) continue;
                b.AddForce(f.force + (Vector2)(b.transform.rotation * f.relativeForce));
            }
            foreach (var b in bodies) b.Step(step);

            var now = new List<(Collider2D a, Collider2D b, bool trigger)>();
            var info = colliders.Select(c => (c, body: c.attachedRigidbody, shape: c.Shape())).ToList();
            for (int i = 0; i < info.Count; i++)
            {
                var (a, ba, sa) = info[i];
                if (ba != null && !ba.simulated) ba = null;
                for (int j = i + 1; j < info.Count; j++)
                {
                    var (c, bc, sc) = info[j];
                    if (bc != null && !bc.simulated) bc = null;
                    if (ReferenceEquals(ba, bc)) continue;
                    bool trigger = a.isTrigger || c.isTrigger;
                    if (!trigger && !(ba != null && ba.Dynamic) && !(bc != null && bc.Dynamic)) continue;
                    if (Shape2D.Overlap(sa, sc)) now.Add((a, c, trigger));
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var p in now) Send(p.a, p.b, p.trigger, old.Any(o => Same(o, p)) ? "Stay2D" : "Enter2D");
            foreach (var o in old) if (!now.Any(p => Same(o, p))) Send(o.a, o.b, o.trigger, "Exit2D");
        }

        static bool Same((Collider2D a, Collider2D b, bool) x, (Collider2D a, Collider2D b, bool) y) =>
            ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b) || ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a);

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            SendTo(a, b, trigger, phase);
            SendTo(b, a, trigger, phase);
        }

        static void SendTo(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self == null || other == null) return;
            object arg = other;
            if (!trigger)
            {
                Rigidbody2D bs = self.attachedRigidbody, bo = other.attachedRigidbody;
                arg = new Collision2D
                {
                    collider = other, otherCollider = self, rigidbody = bo,
                    relativeVelocity = (bo != null ? bo.velocity : Vector2.zero) - (bs != null ? bs.velocity : Vector2.zero)
                };
            }
            var name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => c.Shape().Contains(point)).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var s = Shape2D.Circle(point, radius);
            return Colliders(layerMask).Where(c => Shape2D.Overlap(s, c.Shape())).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
                if (c.Shape().Ray(origin, d, distance, out var t, out var n))
                    hits.Add(new RaycastHit2D { point = origin + d * t, normal = n, distance = t, collider = c });
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
