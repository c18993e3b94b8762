// Stand-in for UnityEngine.Coroutine (a running coroutine's handle), written from what src/ calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal bool waitAtEnd, done;
        internal float resumeAt;
    }
}
