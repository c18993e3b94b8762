// Stand-in for UnityEngine.RaycastHit2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
    }
}
