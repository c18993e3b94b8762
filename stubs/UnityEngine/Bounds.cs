// Stand-in for UnityEngine.Bounds (engine maths), written from what src/ calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Encapsulate(Vector3 p)
        {
            Vector3 mn = Vector3.Min(min, p), mx = Vector3.Max(max, p);
            extents = (mx - mn) * 0.5f;
            center = mn + extents;
        }

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }
}
