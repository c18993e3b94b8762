// Stand-in for UnityEngine.Rigidbody2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2 pendingForce;
        internal Vector2? targetPosition;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool freezeRotation { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 centerOfMass { get; set; }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        internal bool Dynamic => bodyType == RigidbodyType2D.Dynamic;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void MovePosition(Vector2 p) { targetPosition = p; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else pendingForce += force;
        }

        /// <summary>
        /// No gravity, drag or collisions act here, unlike Unity's physics, and a MovePosition
        /// target overrides velocity motion for the step.
        /// </summary>
        internal void Step(float dt)
        {
            if (Dynamic) velocity += pendingForce / mass * dt;
            pendingForce = Vector2.zero;
            if (targetPosition.HasValue) position = targetPosition.Value;
            else if (Dynamic && (velocity.x != 0f || velocity.y != 0f)) position += velocity * dt;
            if (Dynamic && !freezeRotation && angularVelocity != 0f) rotation += angularVelocity * dt;
            targetPosition = null;
        }
    }
}
