// Stand-in for the Unity engine (headless, in memory): Mathf constants.
namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = 3.14159274f;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }
    }
}
