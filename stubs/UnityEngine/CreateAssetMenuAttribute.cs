// Stand-in for UnityEngine.CreateAssetMenuAttribute (editor-only menu entry), written from what src/ calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
    }
}
