// Stand-in for UnityEngine.WaitForFixedUpdate, written from what src/ calls.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
