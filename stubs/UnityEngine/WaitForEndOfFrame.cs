// Stand-in for the Unity engine (headless, in memory): WaitForEndOfFrame, a coroutine's wait until the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}
