// Stand-in for FullSerializer: fsObjectAttribute, the name only (nothing reads it here).
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
        public fsMemberSerialization MemberSerialization;
        public string VersionString;
    }
}
