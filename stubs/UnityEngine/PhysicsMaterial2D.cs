// Stand-in for UnityEngine.PhysicsMaterial2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }
}
