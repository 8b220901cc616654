/*
 * These tests cover the bonus pop-up windows (retrigger, summary, mini-game summary and spin
 * error), the slot scene's camera handling and machine loading, and the backdrop texture the
 * windows take from the game. Each test starts from Host.Reset, and every log message goes into
 * _log, so closes are counted from the "Window … closed" lines. Timing tests run frames with
 * Host.RunUntil and measure real time with a Stopwatch, so Time.timeScale changes how many real
 * seconds a game timer lasts. Dispose removes the log listener, restores the time scale and stops
 * the game server if a test started one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GameServer;
using UIFramework;
using UnityEngine;
using Xunit;

public class BonusWindowTests : IDisposable
{
    /// <summary>
    /// Holds the text of every logged message in order; Closes counts the entries that match.
    /// </summary>
    private readonly List<string> _log = new List<string>();
    private readonly Application.LogCallback _listener;
    /// <summary>
    /// Only the backdrop test sets this, so Dispose touches the server and its address only when it
    /// is non-null.
    /// </summary>
    private GameServerHost _server;

    public BonusWindowTests()
    {
        Host.Reset();
        _listener = (condition, stackTrace, type) => _log.Add(condition);
        Application.logMessageReceived += _listener;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= _listener;
        // The time scale is global static state, and restoring it keeps a sped-up test from
        // shortening the timers of the next one.
        Time.timeScale = 1f;
        if (_server != null)
        {
            Configuration.ServerAddress = null;
            _server.Stop();
        }
    }

    // A slot scene with nothing of its own, to see what the base does.
    private class BareScene : SlotsSceneManager
    {
        /// <summary>
        /// Each hook gets an empty body, so whatever calls it during the scene's life does nothing
        /// more.
        /// </summary>
        protected override void LoadingComplete() { }
        protected override void DownloadsComplete() { }
        protected override void CheckAppEntryEvents() { }
    }

    private static T Open<T>(string prefab) where T : Component
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Windows/" + prefab)).GetComponent<T>();
    }

    private static void Tap(Component parent, string buttonName)
    {
        // Single throws unless exactly one button with that name exists, inactive ones included,
        // so a missing or duplicate button fails the test here. The click is simulated by running
        // the button's onClick delegates directly.
        UIButton button = parent.GetComponentsInChildren<UIButton>(true).Single(b => b.name == buttonName);
        EventDelegate.Execute(button.onClick);
    }

    private static UILabel Label(Component parent, string labelName)
    {
        return parent.GetComponentsInChildren<UILabel>(true).Single(l => l.name == labelName);
    }

    /// <summary>
    /// Only exact lines count: Closes("summary") matches "Window summary closed" and nothing
    /// longer.
    /// </summary>
    private int Closes(string windowName)
    {
        return _log.Count(l => l == "Window " + windowName + " closed");
    }

    private static GameObject[] MainCameras()
    {
        // Each listed name is matched to the one ManagedCameraType whose string value equals it
        // (Single throws on none or several), and that camera is fetched from the camera manager.
        // The array keeps the order of this list.
        return new[] { "FXCam", "Camera", "TopNavCam", "SlotDashCam", "AvatarCamera", "PresentationCamera", "BonusCamera", "Reels", "ReelBacking", "Frame" }
            .Select(n => PersistentObjects.CameraManager.GetCamera(Enum.GetValues(typeof(ManagedCameraType)).Cast<ManagedCameraType>().Single(t => t.ToStringValue() == n)))
            .ToArray();
    }

    [Fact]
    public void Retrigger_ShowsTheSpinsAndClosesThreeSecondsAfterActivation()
    {
        // At 5x speed the three-second auto close takes about 0.6 real seconds, hence the 0.55 to
        // 2.0 range checked below.
        Time.timeScale = 5f;
        BonusRetriggerWindow window = Open<BonusRetriggerWindow>("BonusRetriggerWindow");
        window.UpdateSpinTotal("+5 FREE SPINS");
        Host.RunFrame();

        window.Activate();
        Stopwatch clock = Stopwatch.StartNew();

        Assert.Equal("+5 FREE SPINS", Label(window, "SpinTotal").strokeText);
        Assert.Equal("bonusRetriggerWindow", window.WindowName);
        // The second argument bounds the wait and the result is asserted, so a window that never
        // closes fails the test instead of hanging it.
        Assert.True(Host.RunUntil(() => !window.gameObject.activeSelf, 5f));
        Assert.InRange(clock.Elapsed.TotalSeconds, 0.55, 2.0);
        Assert.Equal(1, Closes("bonusRetriggerWindow"));
    }

    [Fact]
    public void Retrigger_TapClosesAtOnceAndStopsTheAutoClose()
    {
        Time.timeScale = 5f;
        BonusRetriggerWindow window = Open<BonusRetriggerWindow>("BonusRetriggerWindow");
        Host.RunFrame();
        window.Activate();
        Stopwatch clock = Stopwatch.StartNew();
        // Waits about 0.3 real seconds (1.5 game seconds at 5x), still inside the three-second
        // timer, so the tap comes before the auto close.
        Host.RunUntil(() => clock.Elapsed.TotalSeconds > 0.3, 2f);

        // The OnClick message closes the window at once, with no frame run in between.
        window.SendMessage("OnClick");
        Assert.False(window.gameObject.activeSelf);

        // Opened again: only its own three seconds count, not what was left of the first.
        window.Activate();
        // At 0.7 real seconds the first timer (about 0.6 s at 5x) would already have fired, so the
        // window still being open shows the second Activate restarted the count.
        Host.RunUntil(() => clock.Elapsed.TotalSeconds > 0.7, 2f);
        Assert.True(window.gameObject.activeSelf);
        // Two closes are logged in all: the tap and this timer.
        Assert.True(Host.RunUntil(() => !window.gameObject.activeSelf, 2f));
        Assert.Equal(2, Closes("bonusRetriggerWindow"));
    }

    [Fact]
    public void Summary_ShowsTheFreeSpinSummaryAndClosesByItsOneSecondTimer()
    {
        // This test runs at normal speed, so the one-second timer is checked at 0.95 to 2.5 real
        // seconds.
        BonusSummaryWindow window = Open<BonusSummaryWindow>("BonusSummaryWindow");
        Host.RunFrame();
        window.UpdateSummaryText(new SummaryObject("FREE SPINS", 10, 123456));

        window.Activate();
        Stopwatch clock = Stopwatch.StartNew();

        Assert.Equal("FREE SPINS", Label(window, "Title_Label").text);
        Assert.Equal("10", Label(window, "SpinCount").text);
        // The total gets comma group separators: 123456 becomes "123,456".
        Assert.Equal("123,456", Label(window, "TotalWin").text);
        // SingleOrDefault gives null when the window has no ToggleField, which fails as a null
        // reference, and it throws when there are two.
        Assert.True(window.GetComponentsInChildren<ToggleField>(true).SingleOrDefault().IsSet);
        Assert.True(Host.RunUntil(() => !window.gameObject.activeSelf, 3f));
        Assert.InRange(clock.Elapsed.TotalSeconds, 0.95, 2.5);

        // Shown again, its timer closes it again.
        window.Activate();
        Assert.True(Host.RunUntil(() => !window.gameObject.activeSelf, 3f));
    }

    [Fact]
    public void Summary_MiniGameFieldsShrinkALongTotal()
    {
        BonusSummaryWindow window = Open<BonusSummaryWindow>("MiniGameSummaryWindow");

        window.UpdateSummaryText(new SummaryObject("PICK BONUS", 0, 123456789012));

        MiniGameSummaryField field = window.GetComponentsInChildren<MiniGameSummaryField>(true).SingleOrDefault();
        Assert.Equal("123,456,789,012", Label(window, "TotalWin").text);
        // The 15-character total "123,456,789,012" gives the field a horizontal scale of 10/15,
        // about 0.667, checked to three decimals.
        Assert.Equal(10f / 15f, field.transform.localScale.x, 3);
        Assert.Null(window.GetComponentsInChildren<FreeSpinSummaryField>(true).SingleOrDefault());
    }

    [Fact]
    public void Summary_ClosesOnceWhenTheTimerAndTheTapBothCome()
    {
        BonusSummaryWindow window = Open<BonusSummaryWindow>("BonusSummaryWindow");
        Host.RunFrame();
        window.Activate();
        // The timer closes the window first, so the two taps after it must add no second close.
        Assert.True(Host.RunUntil(() => !window.gameObject.activeSelf, 3f));

        Tap(window, "StartButton");
        Tap(window, "StartButton");

        // The window logs itself as "summary", the string value of PopUpWindowType.SummaryWindow.
        Assert.Equal(1, Closes("summary"));

        // Opened again, two taps close it once.
        window.Activate();
        // After reopening, the first tap closes the window and the second finds it already closed,
        // so the count rises by one.
        Tap(window, "StartButton");
        Tap(window, "StartButton");
        Assert.Equal(2, Closes("summary"));
    }

    [Fact]
    public void Summary_DeactivateBeforeStart_IsIgnoredUnlessForced()
    {
        BonusSummaryWindow window = Open<BonusSummaryWindow>("BonusSummaryWindow");

        // With no frame run and no Activate, a plain Deactivate leaves the window active, while
        // the forced form throws.
        window.Deactivate();

        Assert.True(window.gameObject.activeSelf);
        Assert.Throws<NullReferenceException>(() => window.Deactivate(true));
    }

    [Fact]
    public void SpinError_ReconnectsThenReportsTheLostConnection()
    {
        SpinErrorWindow window = Open<SpinErrorWindow>("SpinErrorWindow");
        // Throbber and OkayButton are looked up by name under the window's ScaleNode child.
        Transform node = window.transform.Find("ScaleNode");
        window.gameObject.SetActive(true);

        window.Activate();

        Assert.Equal("RECONNECTING", Label(window, "Header").strokeText);
        Assert.True(node.Find("Throbber").gameObject.activeSelf);
        Assert.False(node.Find("OkayButton").gameObject.activeSelf);

        // Calling OnTimeOut directly stands for the reconnect wait running out. It switches the
        // header, body text, throbber and button.
        window.OnTimeOut();

        Assert.Equal("LOST CONNECTION", Label(window, "Header").strokeText);
        Assert.StartsWith("Failed to sync client to server.", Label(window, "Body").text);
        Assert.False(node.Find("Throbber").gameObject.activeSelf);
        Assert.True(node.Find("OkayButton").gameObject.activeSelf);
    }

    [Fact]
    public void Scene_ClaimsTheMainCamerasAndGivesEveryOneBackOnDestroy()
    {
        // Adding the scene component alone turns on the ten main cameras, while the Windows camera
        // stays off.
        BareScene scene = new GameObject("Machine").AddComponent<BareScene>();
        GameObject[] cameras = MainCameras();
        Assert.All(cameras, c => Assert.True(c.activeSelf));
        Assert.False(PersistentObjects.CameraManager.GetCamera(ManagedCameraType.Windows).activeSelf);

        // Another user, "Bonus", holds the BonusCamera before the scene goes.
        PersistentObjects.CameraManager.Use(ManagedCameraType.BonusCamera, "Bonus");
        UnityEngine.Object.Destroy(scene.gameObject);
        // Destroy is deferred to the end of the frame, as in Unity, so a frame is run before the
        // checks.
        Host.RunFrame();

        // Destroying the scene also clears the camera manager. Every main camera goes off except
        // the one still held by "Bonus".
        Assert.Null(PersistentObjects.CameraManager);
        Assert.Equal(new[] { "BonusCamera" }, cameras.Where(c => c.activeSelf).Select(c => c.name));
    }

    [Fact]
    public void Scene_DailyBonusKeepsOnlyThePresentationCameraThenGivesTheMainOnesBack()
    {
        BareScene scene = new GameObject("Machine").AddComponent<BareScene>();
        GameObject[] cameras = MainCameras();

        // SendMessage calls the scene's method of that name; the intro leaves only the
        // presentation camera on.
        scene.SendMessage("OnDailyBonusIntro");
        Assert.Equal(new[] { "PresentationCamera" }, cameras.Where(c => c.activeSelf).Select(c => c.name));

        scene.SendMessage("OnDailyBonusOutro");
        Assert.All(cameras, c => Assert.True(c.activeSelf));
    }

    [Fact]
    public void LoadMachine_SetsTheMachineNameOnlyOnce_AndNotDuringAppEntryEvents()
    {
        AppData.SetMachineName("lobby");
        BareScene scene = new GameObject("Machine").AddComponent<BareScene>();
        ActiveState state = Player.Instance.State.ActiveState;
        state.SetFlag(ActiveState.ACTIVE_STATES.APP_ENTRY_EVENTS_ACTIVE, true);

        // While the app-entry flag is set, loading a machine leaves the stored name as "lobby".
        scene.LoadMachine("hera", "Game");
        Assert.Equal("lobby", AppData.MachineName);

        // Once the state is reset, the first load stores "zeus" and the later "hera" load does not
        // replace it; the machine namespace path follows the stored name.
        state.Reset();
        scene.LoadMachine("zeus", "Game");
        scene.LoadMachine("hera", "Game");
        Assert.Equal("zeus", AppData.MachineName);
        Assert.Equal("slots/machines/zeus", new MachineNamespace().Path);
    }

    [Fact]
    public void Windows_TakeTheGamesBackdropTexture()
    {
        _server = GameServerHost.Start();
        Configuration.ServerAddress = _server.Url;
        SlotsGameManager game = new GameObject("Game").AddComponent<SlotsGameManager>();
        // The game must receive its own backdrop from the server before the test swaps in a known
        // 16x9 texture.
        Assert.True(Host.RunUntil(() => game.BackdropTextureReceived));
        Texture backdrop = new Texture2D(16, 9);
        game.Backdrop.material.mainTexture = backdrop;

        BonusRetriggerWindow retrigger = Open<BonusRetriggerWindow>("BonusRetriggerWindow");
        BonusSummaryWindow summary = Open<BonusSummaryWindow>("BonusSummaryWindow");

        // The retrigger window's background is a direct child, while the summary's sits under
        // ScaleNode; both must end up showing the game's backdrop.
        MeshRenderer[] backgrounds = new[] { retrigger.transform.Find("Background"), summary.transform.Find("ScaleNode").Find("Background") }
            .Select(t => t.GetComponent<MeshRenderer>()).ToArray();
        Assert.True(Host.RunUntil(() => backgrounds.All(b => b.material.mainTexture == backdrop)));
    }
}
