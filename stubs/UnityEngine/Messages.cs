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
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
            return cache[(type, name)] = list.ToArray();
        }

        internal static MethodInfo Find(Type type, string name, object arg)
        {
            var ms = Methods(type, name);
            return ms.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, arg))
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        static bool Fits(Type p, object arg) => arg == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(arg);

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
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
            return m == null ? null : Invoke(b, m, null);
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour) || c.lcDestroyed) continue;
                var m = Find(c.GetType(), name, arg);
                if (m == null) continue;
                any = true;
                Invoke(c, m, arg);
            }
            return any;
        }
    }
}
