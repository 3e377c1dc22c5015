// Stand-in for UnityEngine.SerializeFieldAttribute: an editor/serializer marker.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class SerializeFieldAttribute : Attribute
    {
    }
}
