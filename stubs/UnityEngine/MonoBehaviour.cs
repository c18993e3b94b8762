// Stand-in for UnityEngine.MonoBehaviour (scripts: messages, coroutines), written from what src/ calls.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (attachedGo is null || !attachedGo.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);

        public static void print(object message) => Debug.Log(message);
    }
}
