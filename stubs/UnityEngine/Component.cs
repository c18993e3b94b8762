// Stand-in for UnityEngine.Component (a part attached to a GameObject), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedGo;

        public GameObject gameObject { get => attachedGo; internal set => attachedGo = value; }
        public Transform transform => attachedGo?.transform;
        public override string name { get => attachedGo?.name; set { if (attachedGo is not null) attachedGo.name = value; } }

        public T GetComponent<T>() => attachedGo.GetComponent<T>();
        public T[] GetComponents<T>() => attachedGo.GetComponents<T>();
        public T GetComponentInChildren<T>() => attachedGo.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => attachedGo.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => attachedGo.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => attachedGo.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => attachedGo.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => attachedGo.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => attachedGo.SendMessageUpwards(methodName, value, options);
    }
}
