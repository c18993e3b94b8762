// Stand-in for UnityEngine.Physics (3D touch physics), written from what src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.Live && c.gameObject.InLayers(layerMask) && c.Raycast(ray, maxDistance, out var hit)) hits.Add(hit);
            // Hits come back sorted by distance, whereas Unity's Physics.RaycastAll gives them in
            // no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
