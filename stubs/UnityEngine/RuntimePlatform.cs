// Stand-in for the Unity engine (headless, in memory): RuntimePlatform (Unity's values; the stand-in runs as LinuxPlayer).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }
}
