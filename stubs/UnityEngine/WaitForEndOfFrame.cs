// Stand-in for UnityEngine.WaitForEndOfFrame (resume after the frame's drawing), written from what src/ calls.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
