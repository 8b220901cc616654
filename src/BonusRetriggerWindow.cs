/*
 * Shows a retrigger popup with a spin-total label. The popup closes itself three seconds after it
 * is activated, or at once when clicked. Awake finds the label and sizes the frame and background.
 * Start begins copying the slot game's backdrop texture into the background. Activate starts the
 * timed close, which OnClick cancels before it closes the window.
 */
using UnityEngine;
using System.Collections;

public class BonusRetriggerWindow : PopUpWindow
{
    private const string SPIN_TOTAL_LABEL = "SpinTotal";
    private const string FRAME_LABEL = "Frame";
    private const string BACKGROUND_LABEL = "Background";
    private const string BACKDROP = "Backdrop";

    private const float DURATION = 3.0f;

    private UILabel _spinTotal;
    private MeshRenderer _backgroundTexture;

    //public for prototyping only
    public override void Awake()
    {
        _windowType = PopUpWindowType.BonusRetriggerWindow;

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
                // Only the spin-total label is kept, and UpdateSpinTotal writes to it, so the
                // prefab needs a child label with exactly this name.
                case SPIN_TOTAL_LABEL:
                    _spinTotal = labels[i];
                    break;
                    
                // No default.
            }
        }

        Transform frame = transform.FindChild(FRAME_LABEL);
        // The frame is fitted against 16:9 and the background against 4:3, the same pair of ratios
        // that BonusBaseWindow.Rescale uses.
        AspectScale.Rescale(frame, 1.7777778f, 
				true, false, ScaleCondition.ScaleUpOrDown);

        _backgroundTexture = transform.FindChild(BACKGROUND_LABEL).GetComponent<MeshRenderer>();
        AspectScale.Rescale(_backgroundTexture.transform, 1.3333333f, 
				true, true, ScaleCondition.ScaleUpOrDown);

        base.Awake();

        // These windows don't change the Dimmer so they can't hide the buy screen
        _activityChangesUseDimmer = false;
        // These are set after base.Awake, so they override anything it assigns.
        CloseOnBack = false;
    }

    public override void Start()
    {
        base.Start();

        // Runs on the shared CoroutineRunner rather than on this object, so the wait keeps going
        // while this window's GameObject is switched off between showings.
        MonoSingleton<CoroutineRunner>.Instance.StartCoroutine(WaitForBackgroundTexture());

        UseCommonAtlas(CommonAssetReference.AtlasMain);
    }

    public override void Activate()
    {
        if (ActivateNotAvailable)
        {
            return;
        }
        base.Activate();
        // Started by name so that OnClick can stop it with the same string, since Unity stops a
        // string-started coroutine only by name.
        StartCoroutine("WaitAndClose");
    }

    public override void Deactivate(bool force = false)
    {
        // A forced deactivate ignores DeactivateNotAvailable; otherwise an unavailable deactivate
        // does nothing.
        if (!force && DeactivateNotAvailable)
        {
            return;
        }
        base.Deactivate(force);
    }

    public void UpdateSpinTotal(string title)
    {
        _spinTotal.strokeText = title;
    }

    private IEnumerator WaitAndClose()
    {
        yield return new WaitForSeconds(DURATION);
        SendCloseWindowSignal();
    }

    private IEnumerator WaitForBackgroundTexture()
    {
        // Find the game manager in the scene.
        SlotsGameManager gameManager = FindObjectOfType<SlotsGameManager>();

        while (!gameManager.BackdropTextureReceived)
        {
            yield return new WaitForSeconds(1.0f);
        }

        // Get the main game's background texture.
        MeshRenderer backdrop = gameManager.Backdrop;

        // Use the same texture for this window's background.
        _backgroundTexture.material.mainTexture = backdrop.material.mainTexture;

        yield break;
    }

    protected void OnClick()
    {
        // Stops the pending timed close first, so a second close signal doesn't arrive three
        // seconds later.
        StopCoroutine("WaitAndClose");
        SendCloseWindowSignal();
    }
}
