// Stand-in for UnityEngine.ConstantForce2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force { get; set; }
        public Vector2 relativeForce { get; set; }
    }
}
