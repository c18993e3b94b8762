// Stand-in for UnityEngine.Rendering, which src/ imports without using a member; this one enum lets the using resolve.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
}
