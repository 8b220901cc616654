// Stand-in for the Unity engine (headless, in memory): Time, from the real clock; game time advances by real time scaled by timeScale each frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup
        {
            get { return (float)_clock.Elapsed.TotalSeconds; }
        }

        internal static void NextFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = (now - unscaledTime) * timeScale;
            unscaledTime = now;
            time += deltaTime;
        }
    }
}
