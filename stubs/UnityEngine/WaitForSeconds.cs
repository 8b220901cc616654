// Stand-in for the Unity engine (headless, in memory): WaitForSeconds, a coroutine's wait in game (scaled) time.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }
}
