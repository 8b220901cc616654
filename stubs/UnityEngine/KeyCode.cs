// Stand-in for the Unity engine (headless, in memory): KeyCode, the keys the game reads (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Space = 32,
        S = 115
    }
}
