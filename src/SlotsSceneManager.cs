using UnityEngine;

/// <summary>
/// Base for slot scenes: claims the shared main cameras under this object's name on Awake and gives
/// them back on OnDestroy, so every Use here needs a matching Return.
/// </summary>
public abstract class SlotsSceneManager : MonoBehaviour
{
    #region Declarations

    protected SlotSceneType _sceneType;
    public SlotSceneType SceneType { get { return _sceneType; } }

    protected Player _player;
    protected SocketNetworkManager _socketNetworkManager;
    public SocketNamespace SceneNamespace { get; protected set; }

    protected bool _waitForAppEntryEventsReceived;
    #endregion

    /// <summary>
    /// This method will be called when the the Loading Complete event is received.
    /// The need to override this method is specifically for dealing with scene-specific
    /// components that are dependent upon settings and app entry events data.
    /// </summary>
    protected abstract void LoadingComplete();

    /// <summary>
    /// This method will be called when the the downloads complete event is received.
    /// </summary>
    protected abstract void DownloadsComplete();

    /// <summary>
    /// This method will be called when the AppEntryEvents have been received or the
    /// event is already complete, meaning that there are no events to process.
    /// </summary>
    protected abstract void CheckAppEntryEvents();

    private bool _canLoadMachine = true;

    /// <summary>
    /// Each camera is used and returned under this.name, so a scene object renamed between Awake
    /// and OnDestroy would return under a different key.
    /// </summary>
    private readonly ManagedCameraType[] _mainCameraTypes = new ManagedCameraType[] 
    {  
        ManagedCameraType.FXCam,
        ManagedCameraType.GUICamera,
        ManagedCameraType.TopNavCam,
        ManagedCameraType.SlotDashCam,
        ManagedCameraType.AvatarCamera,
        ManagedCameraType.PresentationCamera,
        ManagedCameraType.BonusCamera,
        ManagedCameraType.Reels,
        ManagedCameraType.ReelBacking,
        ManagedCameraType.Frame 
    };

    #region Unity_functions

    protected virtual void Awake()
    {        
        // Scene references must exist before Player, cameras or LoadingComplete touch them;
        // OnDestroy clears them last.
        PersistentObjects.FindSceneReferences();

        _player = Player.Instance;
        
        _waitForAppEntryEventsReceived = false;

        // Called directly with null sender and args, so LoadingComplete overrides run during Awake
        // and must not rely on event data.
        OnLoadingComplete(null, null);

        UseMainCameras();
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
        // Cameras are returned before the scene references are destroyed, since the return goes
        // through PersistentObjects.CameraManager.
        ReturnMainCameras();

        PersistentObjects.DestroySceneReferences();
    }

    #endregion

    #region Private_protected_functions

    protected virtual void LoadScene()
    {
    }

    protected virtual void CleanSceneForReload()
    {
        _player.State.ActiveState.Reset();
    }

    #endregion

    #region Public_functions

    public virtual void OnSettingsLoaded(object sender, System.EventArgs args)
    {
        LoadScene();
    }

    public void LoadMachine(string machineName, string sceneName)
    {
        // Only the first call while app entry events are inactive sets the machine name;
        // _canLoadMachine is never reset here, so later calls do nothing.
        if (_canLoadMachine && !_player.State.ActiveState.HasFlag(ActiveState.ACTIVE_STATES.APP_ENTRY_EVENTS_ACTIVE))
        {
            _canLoadMachine = false;

            // Set the machine's name in AppData.
            AppData.SetMachineName(machineName);
        }
    }

    #endregion

    #region Event_handlers

    private void OnLoadingStart(object sender, System.EventArgs args)
    {
        UseMainCameras();
    }

    /// <summary>
    /// Use runs before ReturnMainCameras so the presentation camera is claimed before the main
    /// cameras are released.
    /// </summary>
    private void OnDailyBonusIntro()
    {
        PersistentObjects.CameraManager.Use(ManagedCameraType.PresentationCamera, "DLB");

        // Return main cameras because they are overlayed on top of the presentation camera, which causes 3D objects to appear over
        // the messages.
        ReturnMainCameras();
    }

    private void OnDailyBonusOutro()
    {
        // Reverse order of the intro: main cameras come back first, then the presentation camera
        // is released under the same "DLB" key it was claimed with.
        UseMainCameras();
        PersistentObjects.CameraManager.Return(ManagedCameraType.PresentationCamera, "DLB");
    }


    private void OnLoadingComplete(object sender, System.EventArgs args)
    {
        LoadingComplete();
    }

    #endregion

    private void UseMainCameras()
    {
        for (int i = 0; i < _mainCameraTypes.Length; i++)
        {
            PersistentObjects.CameraManager.Use(_mainCameraTypes[i], this.name);
        }
    }

    private void ReturnMainCameras()
    {
        for (int i = 0; i < _mainCameraTypes.Length; i++)
        {
            PersistentObjects.CameraManager.Return(_mainCameraTypes[i], this.name);
        }
    }
}
