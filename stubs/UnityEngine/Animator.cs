// Stand-in for UnityEngine.Animator (parameters kept and readable back; no state machine runs), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;

        public void SetTrigger(string name) => parameters[name] = true;

        public void ResetTrigger(string name) => parameters[name] = false;
    }
}
