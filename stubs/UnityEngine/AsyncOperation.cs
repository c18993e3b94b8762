// Stand-in for UnityEngine.AsyncOperation (a scene load in progress), written from what src/ calls.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
