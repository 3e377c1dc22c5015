// Stand-in for UnityEngine.ExecuteInEditModeAttribute: an editor/serializer marker.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class ExecuteInEditModeAttribute : Attribute
    {
    }
}
