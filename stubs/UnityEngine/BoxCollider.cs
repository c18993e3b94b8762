// Stand-in for UnityEngine.BoxCollider (3D touch physics), written from what src/ calls.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        internal override bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default;
            var t = transform;
            Quaternion q = t.rotation, iq = Quaternion.Inverse(q);
            Vector3 s = t.lossyScale;
            Vector3 o = Vector3.Scale(iq * (ray.origin - t.position), Inv(s)) - center;
            Vector3 d = Vector3.Scale(iq * ray.direction, Inv(s));
            Vector3 h = size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int face = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (Math.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; face = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (face < 0 || tmin > tmax || tmin < 0f) return false;
            var lp = o + d * tmin;
            var n = Vector3.zero;
            n[face] = -Math.Sign(d[face]);
            int u = face == 0 ? 2 : 0, v = face == 1 ? 2 : 1;
            var world = t.position + q * Vector3.Scale(lp + center, s);
            float dist = Vector3.Distance(ray.origin, world);
            if (dist > max) return false;
            // Here textureCoord maps the hit face onto 0 to 1; Unity fills textureCoord only for
            // mesh colliders and gives zero for a box.
            hit = new RaycastHit
            {
                point = world, distance = dist, collider = this,
                normal = (q * Vector3.Scale(n, Inv(s))).normalized,
                textureCoord = new Vector2(Coord(lp[u], h[u]), Coord(lp[v], h[v]))
            };
            return true;
        }

        static float Coord(float x, float h) => h > 0f ? x / (2f * h) + 0.5f : 0.5f;
        static Vector3 Inv(Vector3 s) => new Vector3(1f / s.x, 1f / s.y, 1f / s.z);
    }
}
