// Stand-in for UnityEngine.WaitForSeconds (resume after clock time), written from what src/ calls.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
