// Stand-in for the Unity engine (headless, in memory): SpriteRenderer, a holder of its sprite and tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]
        private Color _color = Color.white;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
