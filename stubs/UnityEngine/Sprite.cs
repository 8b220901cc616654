// Stand-in for the Unity engine (headless, in memory): Sprite, a blank placeholder image with its bounds.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        // A sprite of the rectangle at 100 pixels a unit, as Unity makes it by default.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.bounds = new Bounds(new Vector3(rect.width * (0.5f - pivot.x) / 100f, rect.height * (0.5f - pivot.y) / 100f), new Vector3(rect.width / 100f, rect.height / 100f));
            return sprite;
        }
    }
}
