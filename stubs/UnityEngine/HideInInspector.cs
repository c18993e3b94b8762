// Stand-in for UnityEngine.HideInInspector (editor-only marker), written from what src/ calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
