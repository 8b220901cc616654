// Stand-in for FullSerializer: fsPropertyAttribute, the name only (nothing reads it here).
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
    }
}
