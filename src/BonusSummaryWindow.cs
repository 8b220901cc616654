/*
 * Shows the end-of-bonus summary: a title, a summary field filled from a SummaryObject, a share
 * toggle and a collect button. Awake finds these under ScaleNode, attaches a free-spin or
 * mini-game field component depending on which child exists, and rescales the frame and background
 * through BonusBaseWindow. Unless _foreverStay is set, each Activate restarts a timer whose
 * completion sends the close signal. A collect tap also closes the window, but only once per
 * activation. OnEnable and OnDisable keep the timer's completion handler attached only while the
 * window is enabled.
 */
using UnityEngine;

public class BonusSummaryWindow : BonusBaseWindow
{
    #region Summary
    private const string SCALE_NODE = "ScaleNode";

    private const string TITLE = "Title_Label";

    private const string COLLECT_LABEL = "StartButtonLabel";
    private const string COLLECT_BUTTON = "StartButton";

    private enum SlotBonusType
    {
        FREE_SPIN = 0,
        PICK = 1
    }

    private const string FREE_SPIN_SUMMARY_FIELDS = "FreeSpinSummaryFields";
    private const string MINI_GAME_SUMMARY_FIELDS = "MiniGameSummaryFields";
    private const string SHARE_TOGGLE = "ShareToggle";

    private float _summaryDuration = 3f;

    private UILabel _title;
    private UIButton _collectButton;
    private BonusSummaryField _summaryField;
    private ToggleField _shareToggle;

    private PRIVILIX_Animator _timer;
    private bool _foreverStay;
    private bool _buttonActive;

    #endregion


    //public for prototyping only
    public override void Awake()
    {
        _windowType = PopUpWindowType.SummaryWindow;

        //do not allow override, stack or toggle off no window is in a window
        _protectFromOverride = false;
        _doNotStackOnOverride = false;
        _toggleGameObjectOff = true;

        WindowName = _windowType.ToStringValue();

        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        for (var i = 0; i < labels.Length; i++)
        {
            switch (labels[i].name)
            {
                case TITLE:
                    _title = labels[i];
                    break;
            }
        }

        UIButton[] buttons = GetComponentsInChildren<UIButton>(true);
        for (var i = 0; i < buttons.Length; i++)
        {
            switch (buttons[i].name)
            {
                case COLLECT_BUTTON:
                    _collectButton = buttons[i];
                    break;
            }
        }
        // Taps go to OnTap, which acts only while _buttonActive is true.
        _collectButton.onClick.Add(new EventDelegate(OnTap));

        Transform node = transform.FindChild(SCALE_NODE);
        // The free-spin field takes priority. The mini-game field is tried only when there is no
        // FreeSpinSummaryFields child, and if neither child exists _summaryField stays null.
        Transform child = node.FindChild(FREE_SPIN_SUMMARY_FIELDS);
        if (child != null)
        {
            _summaryField = child.gameObject.AddComponent<FreeSpinSummaryField>();
        }
        else
        {
            child = node.Find(MINI_GAME_SUMMARY_FIELDS);
            if (child != null)
            {
                _summaryField = child.gameObject.AddComponent<MiniGameSummaryField>();
            }
        }

        Transform toggle = node.FindChild(SHARE_TOGGLE);
        _shareToggle = toggle.gameObject.AddComponent<ToggleField>();
        _shareToggle.IsSet = true;

        _backgroundTexture = node.FindChild(BACKGROUND_LABEL).GetComponent<MeshRenderer>();
        _frameTransform = node.FindChild(FRAME_LABEL);
        Rescale();

        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        _activityChangesUseDimmer = false;
        CloseOnBack = false;

        // The null check avoids adding a second timer component if SetupAndStartTimer has already
        // created one.
        if (_timer == null)
        {
            _timer = gameObject.AddComponent<PRIVILIX_Animator>();
            _timer.AnimationComplete += OnTimerAnimationComplete;
        }

        // Replaces the 3-second field initializer, so the timer used on each activation lasts 1
        // second.
        _summaryDuration = 1.0f;
        
        MonoSingleton<CoroutineRunner>.Instance.StartCoroutine(WaitForBackgroundTexture());

        UseCommonAtlas(CommonAssetReference.AtlasMain);
    }

    /// <summary>
    /// Hooked again when the window comes back, since OnDisable unhooked it; unhooked first, as a
    /// timer made while the window was off is already hooked.
    /// </summary>
    void OnEnable()
    {
        if (_timer != null)
        {
            _timer.AnimationComplete -= OnTimerAnimationComplete;
            _timer.AnimationComplete += OnTimerAnimationComplete;
        }
    }

    /// <summary>
    /// Unhooked on disable and hooked again by OnEnable, so a closed window raises no close signal.
    /// </summary>
    void OnDisable()
    {
        if (_timer != null)
        {
            _timer.AnimationComplete -= OnTimerAnimationComplete;
        }
    }

    public override void Activate()
    {
        if (ActivateNotAvailable)
        {
            return;
        }

        // When _foreverStay is set, no timer runs and only the collect button closes the window.
        if (!_foreverStay)
        {
            SetupAndStartTimer();
        }

        base.Activate();

        // Set after base.Activate, so a tap counts only once the window is active. OnTap clears
        // it, which allows a single close per activation.
        _buttonActive = true;
    }

    public override void Deactivate(bool force = false)
    {
        if (!force && DeactivateNotAvailable)
        {
            return;
        }

        // Stopping the timer here keeps a running countdown from sending a close signal later.
        _timer.Stop();

        base.Deactivate(force);
    }

    public void UpdateSummaryText(SummaryObject sumObj)
    {
        if (_title != null)
        {
            _title.text = sumObj.SummaryTitle;
        }

        _summaryField.PopulateFields(sumObj);
        // Resize is called after PopulateFields, once the fields hold this summary's values.
        _summaryField.Resize();
    }

    public void EnableCollectButton(bool enabled)
    {
        // Only the UIButton component is toggled, not its GameObject, so the button stays in the
        // scene while disabled.
        _collectButton.enabled = enabled;
    }
    
    private void SetupAndStartTimer()
    {
        if (_timer == null)
        {
            _timer = gameObject.AddComponent<PRIVILIX_Animator>();
            _timer.AnimationComplete += OnTimerAnimationComplete;
        }
        else
        {
            // A reused timer is Reset, then the settings below are applied again and it is played
            // again.
            _timer.Reset();
        }

        _timer.TimerMode = true;
        // Keeping the component after it completes lets the next activation reuse it through Reset
        // instead of adding another.
        _timer.destroyOnComplete = false;
        _timer.duration = _summaryDuration;
        _timer.ignoreTimeScale = true;
        _timer.Play();
    }

    private void OnTimerAnimationComplete()
    {
        SendCloseWindowSignal();
    }

    private void OnTap()
    {
        if (_buttonActive)
        {
            _buttonActive = false;
            SendCloseWindowSignal();
        }
    }
}
