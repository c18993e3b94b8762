// Stand-in for UnityEngine.YieldInstruction (base of engine yield values), written from what src/ calls.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
