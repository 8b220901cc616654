using System;
using UnityEngine;

/// <summary>
/// Opens the game's popups in their plainest view: a GameObject named after the popup's type, with a UILabel holding
/// its text and the UIButtons Button0 and Button1; tapping one closes the popup and calls back with that index.
/// </summary>
public class PopupManager : MonoSingleton<PopupManager>
{
    public enum OpenMode
    {
        Overlay
    }

    public void OpenSystemPopup(SystemPopupTypes type, Action<int> onClickButton = null)
    {
        Open(type.ToString(), type.ToString(), onClickButton);
    }

    public void OpenSystemPopup(SystemPopupTypes type, string param1, string param2, Action<int> onClickButton)
    {
        Open(type.ToString(), string.Format("{0} {1} {2}", type, param1, param2).TrimEnd(), onClickButton);
    }

    public void OpenSystemErrorPopup(int code, Action<int> onClickButton = null)
    {
        Open("SystemError", "Error " + code, onClickButton);
    }

    public void OpenPopup(PopupType type, OpenMode mode = OpenMode.Overlay, params object[] args)
    {
        Open(type.ToString(), (type + " " + string.Join(" ", args)).TrimEnd(), null);
    }

    private void Open(string name, string text, Action<int> onClickButton)
    {
        Debug.Log("Popup " + name + ": " + text);
        GameObject popup = new GameObject(name);
        popup.transform.parent = transform;
        popup.AddComponent<UILabel>().text = text;
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            GameObject button = new GameObject("Button" + i);
            button.transform.parent = popup.transform;
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                Destroy(popup);
                if (onClickButton != null)
                {
                    onClickButton(index);
                }
            }));
        }
    }
}
