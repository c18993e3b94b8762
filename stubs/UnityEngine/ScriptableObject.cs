// Stand-in for UnityEngine.ScriptableObject (data assets created in code), written from what src/ calls.
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Wake(so);
            return so;
        }

        internal static void Wake(ScriptableObject so)
        {
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
        }
    }
}
