// Stand-in for NGUI (Tasharen): UILabel, holding its text (and the game's stroke text).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    [SerializeField]
    private string _text = "";
    [SerializeField]
    private string _strokeText = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public string strokeText
    {
        get { return _strokeText; }
        set { _strokeText = value; }
    }
}
