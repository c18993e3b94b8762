// Stand-in helper for the engine's script messages (found by reflection, private or public).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Messages
    {
        // Each candidate with its one parameter's type (null for none), read once per type and name rather than on every call.
        static readonly Dictionary<(Type, string), (MethodInfo method, Type param)[]> cache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static (MethodInfo method, Type param)[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<(MethodInfo, Type)>();
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length <= 1) list.Add((m, ps.Length == 0 ? null : ps[0].ParameterType));
                }
            return cache[(type, name)] = list.ToArray();
        }

        static (MethodInfo method, Type param) Find(Type type, string name, object arg)
        {
            var ms = Methods(type, name);
            foreach (var e in ms) if (e.param != null && Fits(e.param, arg)) return e;
            foreach (var e in ms) if (e.param == null) return e;
            return default;
        }

        static bool Fits(Type p, object arg) => arg == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(arg);

        static object Invoke(object target, (MethodInfo method, Type param) m, object arg)
        {
            try
            {
                return m.method.Invoke(target, m.param == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static object Call(object b, string name)
        {
            var m = Find(b.GetType(), name, null);
            return m.method == null ? null : Invoke(b, m, null);
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour) || c.lcDestroyed) continue;
                var m = Find(c.GetType(), name, arg);
                if (m.method == null) continue;
                any = true;
                Invoke(c, m, arg);
            }
            return any;
        }
    }
}
