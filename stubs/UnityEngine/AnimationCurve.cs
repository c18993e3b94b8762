// Stand-in for UnityEngine.AnimationCurve (engine maths), written from what src/ calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
