// Stand-in for the Unity engine (headless, in memory): AnimatorStateInfo, the state an Animator was told to play.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash, float length)
        {
            this.fullPathHash = fullPathHash;
            this.length = length;
        }

        public int fullPathHash { get; }

        public float length { get; }
    }
}
