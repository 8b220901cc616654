// Stand-in for the Unity engine (headless, in memory): SerializeField, marks a private field as serialized (JsonUtility, Instantiate).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
