// Stand-in helper for Object.Instantiate: copies hierarchies and serialized fields, remapping references to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace StandIn
{
    internal sealed class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(UObject).Assembly;
        readonly Dictionary<UObject, UObject> map = new Dictionary<UObject, UObject>();
        /// <summary>
        /// An object reached twice is copied once and then shared, which also ends cycles; Unity's
        /// serializer gives each field its own copy of a plain serializable class.
        /// </summary>
        readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static UObject Clone(UObject original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!UObject.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var cl = new Cloner();
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var copy = (UObject)cl.NewInstance(original.GetType());
                cl.map[original] = copy;
                cl.CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Wake(so);
                return copy;
            }
            Lifecycle.Suspended++;
            GameObject root;
            try
            {
                root = cl.Build(srcGo);
                foreach (var pair in cl.map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) cl.CopyFields(c, pair.Value);
                root.name = srcGo.name + "(Clone)";
                var t = root.transform;
                if (parent is not null) t.SetParent(parent, false);
                if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
                else if ((parent is null && srcGo.transform.parent is not null) || (parent is not null && worldStays)) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            }
            finally { Lifecycle.Suspended--; }
            Lifecycle.Refresh(root);
            return cl.map[original];
        }

        GameObject Build(GameObject src)
        {
            var st = src.transform;
            Transform t = st is RectTransform ? new RectTransform() : new Transform();
            var go = new GameObject(src.name, t, src.activeSelf) { layer = src.layer, tag = src.tag };
            t.CopyLocal(st);
            if (t is RectTransform rt) rt.CopyRect((RectTransform)st);
            map[src] = go;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.lcDestroyed) continue;
                var n = (Component)NewInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in st.children)
            {
                Build(child.gameObject).transform.SetParent(t, false);
            }
            return go;
        }

        object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        static bool IsStub(Type t) => t.Assembly == stubs;

        void CopyFields(object from, object to)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Component) || t == typeof(UObject)) continue;
                if (t == typeof(Behaviour)) { ((Behaviour)to).enabled = ((Behaviour)from).enabled; continue; }
                bool all = IsStub(t);
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || (!all && !Serialized(f))) continue;
                    if (f.IsInitOnly && !all) continue;
                    f.SetValue(to, Copy(f.GetValue(from)));
                }
            }
        }

        // As the inspector does: a new component's serialized event fields are created, never null.
        internal static void CreateEvents(Component c)
        {
            for (var t = c.GetType(); t != null && !IsStub(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType) && Serialized(f) && f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UObject).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            return Deep(t) || (IsStub(t) && t.IsValueType);
        }

        static bool Deep(Type t) => IsStub(t) ? t.Namespace?.StartsWith("UnityEngine") == true : t.IsDefined(typeof(SerializableAttribute), false);

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();
        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType) return false;
            if (!IsStub(t) && !Deep(t)) return true;
            if (plain.TryGetValue(t, out var p)) return p;
            plain[t] = true;
            return plain[t] = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => Plain(f.FieldType));
        }

        object Copy(object v)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is UObject o) return map.TryGetValue(o, out var n) ? n : o;
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type || v is MemberInfo) return v;
            if (v is Delegate d) return Remap(d);
            if (copies.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                if (t.GetElementType().IsPrimitive) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                copies[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(Copy(a.GetValue(i)), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                copies[v] = nl;
                foreach (var e in list) nl.Add(Copy(e));
                return nl;
            }
            if (v is IDictionary dict && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                copies[v] = nd;
                foreach (DictionaryEntry e in dict) nd[Copy(e.Key)] = Copy(e.Value);
                return nd;
            }
            if (t.IsValueType ? Plain(t) : !Deep(t)) return v;
            var copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : NewInstance(t);
            if (!t.IsValueType) copies[v] = copy;
            CopyFields(v, copy);
            return copy;
        }

        Delegate Remap(Delegate d)
        {
            var parts = d.GetInvocationList().Select(p =>
                RemapTarget(p.Target) is var n && !ReferenceEquals(n, p.Target) ? Delegate.CreateDelegate(p.GetType(), n, p.Method) : p);
            return Delegate.Combine(parts.ToArray());
        }

        // A listener that carries its own values (a closure) points at the copies too, as a saved listener with an argument does.
        object RemapTarget(object t)
        {
            if (t is UObject o) return map.TryGetValue(o, out var n) ? n : o;
            if (t == null || !t.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return t;
            var fields = t.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var values = fields.Select(f => RemapTarget(f.GetValue(t))).ToArray();
            if (fields.Select((f, i) => ReferenceEquals(values[i], f.GetValue(t))).All(same => same)) return t;
            var copy = RuntimeHelpers.GetUninitializedObject(t.GetType());
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(copy, values[i]);
            return copy;
        }
    }
}
