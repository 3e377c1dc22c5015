// Stand-in for UnityEngine.HideInInspectorAttribute: an editor/serializer marker.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class HideInInspectorAttribute : Attribute
    {
    }
}
