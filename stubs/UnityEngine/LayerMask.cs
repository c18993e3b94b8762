// Stand-in for UnityEngine.LayerMask (engine maths), written from what src/ calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int mask;

        public int value { get => mask; set => mask = value; }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
    }
}
