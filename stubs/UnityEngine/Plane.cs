// Stand-in for UnityEngine.Plane (engine maths), written from what src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only the normal-and-point constructor and Raycast exist here; Unity's Plane has more
    /// members.
    /// </summary>
    public struct Plane
    {
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

        public bool Raycast(Ray ray, out float enter)
        {
            float vd = Vector3.Dot(ray.direction, normal), od = -Vector3.Dot(ray.origin, normal) - distance;
            if (Math.Abs(vd) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = od / vd;
            return enter > 0f;
        }
    }
}
