// Stand-in for the Unity engine (headless, in memory): Texture, a blank placeholder image.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
