using UnityEngine;

/// <summary>
/// Base of the game's pop-up windows: activation, deactivation and the close signal. A window that
/// toggles its GameObject off is shown when activated and hidden when it closes.
/// </summary>
public class PopUpWindow : MonoBehaviour
{
    protected PopUpWindowType _windowType;
    protected bool _protectFromOverride;
    protected bool _doNotStackOnOverride;
    protected bool _toggleGameObjectOff;
    protected bool _activityChangesUseDimmer = true;

    private bool _isActive;

    public string WindowName { get; set; }

    public bool CloseOnBack { get; set; } = true;

    /// <summary>
    /// The window is already active.
    /// </summary>
    public bool ActivateNotAvailable
    {
        get { return _isActive; }
    }

    /// <summary>
    /// The window is already inactive.
    /// </summary>
    public bool DeactivateNotAvailable
    {
        get { return !_isActive; }
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Activate()
    {
        if (_toggleGameObjectOff)
        {
            gameObject.SetActive(true);
        }
        CompleteActivityChange(true);
    }

    public virtual void Deactivate(bool force = false)
    {
        CompleteActivityChange(false);
    }

    /// <summary>
    /// Asks for the window to close; no window manager stacks these windows, so it closes here.
    /// </summary>
    protected void SendCloseWindowSignal()
    {
        Deactivate();
    }

    protected void CompleteActivityChange(bool activated)
    {
        _isActive = activated;
        if (!activated && _toggleGameObjectOff)
        {
            gameObject.SetActive(false);
        }
        Debug.Log(string.Format("Window {0} {1}", WindowName, activated ? "opened" : "closed"));
    }

    /// <summary>
    /// Points the window's sprites at a shared atlas; art is a blank placeholder here, so nothing changes.
    /// </summary>
    protected void UseCommonAtlas(CommonAssetReference atlas)
    {
    }
}
