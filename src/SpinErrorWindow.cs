/*
 * Popup for a failed spin sync. Activate shows the reconnecting text and the throbber, and hides
 * the OK button. OnTimeOut switches to the lost-connection text, stops the throbber and shows the
 * button, which loads the lobby.
 */
using TNUtils;
using UIFramework;
using UnityEngine;

public class SpinErrorWindow : PopUpWindow
{
	const string SPIN_ERROR_START_HEADER	= "RECONNECTING";
	const string SPIN_ERROR_START_BODY		= "Please wait a moment...\n";

	const string SPIN_ERROR_FAILED_HEADER	= "LOST CONNECTION";
	const string SPIN_ERROR_FAILED_BODY		= "Failed to sync client to server.\nPlease return to the lobby.";

	[SerializeField] private UIButton _okayButton;

    [SerializeField] private UILabel _bodyText;
	[SerializeField] private UILabel _header;
    [SerializeField] private Transform _scaleNode;
    [SerializeField] private Throbber _throbber;

	public override void Awake()
    {
		base.Awake();

		_windowType = PopUpWindowType.SpinErrorWindow;
		WindowName = _windowType.ToStringValue();
		_okayButton.onClick.Add(new EventDelegate(LoadLobby));
		// The back key does not close this window, leaving the OK button or a new activation as
		// the ways out.
		CloseOnBack = false;
	}

	public override void Activate()
    {
        _header.strokeText = SPIN_ERROR_START_HEADER;
        _bodyText.text = SPIN_ERROR_START_BODY;
        _throbber.Activate(true);

        for(int i = 0; i < _scaleNode.childCount; i++)
        {
            _scaleNode.GetChild(i).gameObject.SetActive(true);
        }
        // Hidden after the loop so it stays hidden even if it is one of the scale node's children.
        _okayButton.gameObject.SetActive(false);
		transform.localScale = Vector3.one;
        CompleteActivityChange(true);
    }

    public void OnTimeOut()
    {
        _header.strokeText = SPIN_ERROR_FAILED_HEADER;
        _bodyText.text = SPIN_ERROR_FAILED_BODY;
        _throbber.Activate(false);
        _okayButton.gameObject.SetActive(true);
    }

    public void LoadLobby()
    {
		SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Lobby);
    }
}
