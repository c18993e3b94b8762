// Stand-in for UnityEngine.ScriptableObject (data assets created in code), written from what src/ calls.
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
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
