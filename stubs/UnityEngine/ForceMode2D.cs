// Stand-in for UnityEngine.ForceMode2D (2D physics), written from what src/ calls.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }
}
