// Stand-in for the Unity engine (headless, in memory): TextAsset, a text file loaded by Resources.Load.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }
}
