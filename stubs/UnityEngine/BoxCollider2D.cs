// Stand-in for UnityEngine.BoxCollider2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape2D Shape()
        {
            var c = WorldCenter(out var ax, out var ay, out var s);
            return Shape2D.Box(c, new Vector2(size.x * s.x, size.y * s.y) * 0.5f, ax, ay);
        }
    }
}
