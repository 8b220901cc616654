/// <summary>
/// An on/off field; a tap on its button flips it.
/// </summary>
public class ToggleField : UnityEngine.MonoBehaviour
{
    public bool IsSet { get; set; }

    private void Awake()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            button.onClick.Add(new EventDelegate(() => IsSet = !IsSet));
        }
    }
}
