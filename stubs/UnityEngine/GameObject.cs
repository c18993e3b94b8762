// Stand-in for UnityEngine.GameObject (component container in the hierarchy), written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeState, keep;
        bool activeSelfFlag = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            Init(name, new Transform());
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, Transform t, bool active)
        {
            activeSelfFlag = active;
            Init(name, t);
            activeState = false;
        }

        void Init(string n, Transform t)
        {
            name = n;
            tr = t;
            t.gameObject = this;
            components.Add(t);
            Host.Register(this);
            activeState = activeInHierarchy;
        }

        public Transform transform => tr;
        /// <summary>
        /// Any int is stored here; Unity rejects layers outside 0 to 31 and logs an error.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored here; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfFlag;
        internal bool InLayers(int mask) => (mask & (1 << layer)) != 0;
        public bool activeInHierarchy => activeSelfFlag && (tr.parent is null || tr.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Lifecycle.Refresh(this);
        }

        internal void ReplaceTransform(Transform t)
        {
            components[components.IndexOf(tr)] = t;
            tr = t;
            t.gameObject = this;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Cloner.CreateEvents(c);
            components.Add(c);
            if (activeState) Lifecycle.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
        public T[] GetComponents<T>() => components.Where(c => c is T && Alive(c)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && Alive(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(GameObject go, Type type, bool inactive, List<Component> found)
        {
            if (!inactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents(type));
            foreach (var child in go.tr.children.ToList()) Collect(child.gameObject, type, inactive, found);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Received(Messages.Send(this, methodName, value), methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = tr; t is not null; t = t.parent) any |= Messages.Send(t.gameObject, methodName, value);
            Received(any, methodName, options);
        }
        static void Received(bool any, string methodName, SendMessageOptions options)
        {
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var path = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            foreach (var go in Host.AllObjects)
            {
                if (!go.activeInHierarchy) continue;
                var t = go.tr;
                int i = path.Length - 1;
                while (i >= 0 && t is not null && t.gameObject.name == path[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t is null)) return go;
            }
            return null;
        }
    }
}
