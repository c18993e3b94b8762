// Stand-in for UnityEngine.Effector2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public abstract class Effector2D : Behaviour
    {
        internal abstract void Apply(Rigidbody2D body, float dt);
    }
}
