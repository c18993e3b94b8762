// Stand-in for UnityEngine.RigidbodyType2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1
    }
}
