// Stand-in for UnityEngine.SurfaceEffector2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    /// <summary>
    /// Velocity is changed directly each step, instead of Unity's applied physics forces.
    /// </summary>
    public class SurfaceEffector2D : Effector2D
    {
        public float speed { get; set; }
        public float speedVariation { get; set; }
        public float forceScale { get; set; } = 0.1f;

        internal override void Apply(Rigidbody2D body, float dt)
        {
            Vector2 t = ((Vector2)(transform.rotation * Vector3.right)).normalized;
            float target = speed + (speedVariation != 0f ? Random.Range(-speedVariation, speedVariation) : 0f);
            body.velocity += t * ((target - Vector2.Dot(body.velocity, t)) * Mathf.Clamp01(forceScale));
        }
    }
}
