// Stand-in for UnityEngine.AreaEffector2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public class AreaEffector2D : Effector2D
    {
        public float forceAngle { get; set; }
        public bool useGlobalAngle { get; set; }
        public float forceMagnitude { get; set; }
        public float forceVariation { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; }

        internal override void Apply(Rigidbody2D body, float dt)
        {
            float a = forceAngle + (useGlobalAngle ? 0f : transform.eulerAngles.z);
            float m = forceMagnitude + (forceVariation != 0f ? Random.Range(-forceVariation, forceVariation) : 0f);
            body.AddForce(new Vector2(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad)) * m);
            if (drag > 0f) body.velocity *= 1f / (1f + drag * dt);
            if (angularDrag > 0f) body.angularVelocity *= 1f / (1f + angularDrag * dt);
        }
    }
}
