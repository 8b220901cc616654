// Stand-in for the Unity engine (headless, in memory): Material, holding its main texture.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
}
