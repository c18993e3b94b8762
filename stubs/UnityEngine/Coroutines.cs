// Stand-in helper for the engine's coroutine scheduler (stepped by StandIn.Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static void Clear() => all.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in all) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.ReportException(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    foreach (var p in all.Where(x => !x.done && x.wait == (object)c && UnityEngine.Object.Alive(x.owner)).ToArray()) Advance(p);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Host.Frame;
                c.waitAtEnd = y is WaitForEndOfFrame;
                if (c.waitAtEnd) c.waitFrame = Host.InFrame && !Host.InEndOfFrame ? Host.Frame : Host.Frame + 1;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (endOfFrame) return c.waitAtEnd && Host.Frame >= c.waitFrame;
            if (c.waitAtEnd || Host.Frame <= c.waitFrame) return false;
            try
            {
                switch (c.wait)
                {
                    case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                    case CustomYieldInstruction y: return !y.keepWaiting;
                    case AsyncOperation op: return op.isDone;
                    case Coroutine other: return other.done;
                    default: return true;
                }
            }
            catch (Exception e) { Host.ReportException(e); c.done = true; return false; }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (!UnityEngine.Object.Alive(c.owner) || !c.owner.attachedGo.activeState) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
