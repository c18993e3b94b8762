// Stand-in for UnityEngine.Behaviour (a component that can be enabled), written from what src/ calls.
using StandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool lcAwoken, lcStarted, lcEnabled;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Lifecycle.Sync(this);
            }
        }
    }
}
