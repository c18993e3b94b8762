// Stand-in for UnityEngine.Space (Rotate/Translate frame), written from what src/ calls.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
