// Stand-in for UnityEngine.Events.UnityEventBase (listener list of UI events), written from what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        protected Delegate[] Snapshot()
        {
            return Calls.ToArray();
        }

        private List<Delegate> Calls
        {
            get { return calls ?? (calls = new List<Delegate>()); }
        }
    }
}
