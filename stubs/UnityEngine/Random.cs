// Stand-in for the Unity engine (headless, in memory): Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int min, int max)
        {
            lock (_random)
            {
                return max <= min ? min : _random.Next(min, max);
            }
        }

        public static float Range(float min, float max)
        {
            lock (_random)
            {
                return min + _random.Next(0, 16777217) / 16777216f * (max - min);
            }
        }
    }
}
