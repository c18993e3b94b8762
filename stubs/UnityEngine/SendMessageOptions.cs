// Stand-in for UnityEngine.SendMessageOptions, written from what src/ calls.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
