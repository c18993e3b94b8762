// Stand-in for UnityEngine.CircleCollider2D (2D physics), written from what src/ calls.
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D Shape()
        {
            var c = WorldCenter(out _, out _, out var s);
            return Shape2D.Circle(c, radius * Math.Max(s.x, s.y));
        }
    }
}
