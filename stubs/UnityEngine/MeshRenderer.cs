// Stand-in for the Unity engine (headless, in memory): MeshRenderer, a plain Renderer.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
