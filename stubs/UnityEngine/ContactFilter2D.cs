// Stand-in for UnityEngine.ContactFilter2D (2D physics), written from what src/ calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        internal bool Passes(Collider2D c) => (useTriggers || !c.isTrigger) && (!useLayerMask || c.gameObject.InLayers(layerMask));
    }
}
