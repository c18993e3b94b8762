// Stand-in for UnityEngine.Animator (parameters kept and readable back; no state machine runs), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;

        public void SetTrigger(string name) => parameters[name] = true;
    }
}
