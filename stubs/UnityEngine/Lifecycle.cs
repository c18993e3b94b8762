// Stand-in helper for the engine's Awake/OnEnable/OnDisable sequencing on activation changes.
using System.Linq;
using UnityEngine;

namespace StandIn
{
    internal static class Lifecycle
    {
        internal static int Suspended;

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || c.lcDestroyed) return;
            if (!b.lcAwoken)
            {
                b.lcAwoken = true;
                Messages.Call(b, "Awake");
            }
            Sync(b);
        }

        internal static void Sync(Behaviour b)
        {
            bool want = b.enabled && b.lcAwoken && !b.lcDestroyed && b.attachedGo is not null && b.attachedGo.activeState;
            if (want == b.lcEnabled) return;
            b.lcEnabled = want;
            Messages.Call(b, want ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject go)
        {
            if (Suspended > 0) return;
            bool now = !go.lcDestroyed && go.activeInHierarchy;
            if (now == go.activeState) return;
            go.activeState = now;
            foreach (var c in go.components.ToArray())
            {
                if (go.activeState != now) return;
                if (now) Activate(c);
                else if (c is Behaviour b)
                {
                    Sync(b);
                    if (b is MonoBehaviour mb) Coroutines.Stop(mb, r => true);
                }
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }
    }
}
