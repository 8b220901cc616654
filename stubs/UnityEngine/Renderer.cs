// Stand-in for the Unity engine (headless, in memory): Renderer, a holder of its material and whether it draws.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool _enabled = true;
        [SerializeField]
        private Material _material = new Material();

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material material
        {
            get { return _material; }
            set { _material = value; }
        }
    }
}
