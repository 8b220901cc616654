/*
 * Covers the spin path from SlotsGameManager down to single reels, together with spin curve
 * timing, the SpinManager state machine, reel set selection and symbol placement. Strip is the
 * eight-symbol reel every MakeReel reel uses, and T0 is a fixed base time so curve results do not
 * depend on the clock. The helpers build reels, symbols sharing one Window, and a SpinManager with
 * flat curves. RunUntilStopped and the infinite-spin loop poll UpdateSpinEvents in real time with
 * 5 ms sleeps, so those tests depend on wall-clock time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using Slot;
using UnityEngine;
using Xunit;

public class SpinTests : IDisposable
{
    private static readonly string[] Strip = { "A", "K", "Q", "J", "WILD", "ZEUS", "LYRE", "VASE" };
    private static readonly DateTime T0 = new DateTime(2020, 1, 1);

    private readonly GameServerHost _server;
    private readonly List<string> _log = new List<string>();
    /// <summary>
    /// Kept in a field so Dispose can unsubscribe this exact handler.
    /// </summary>
    private readonly Application.LogCallback _onLog;

    public SpinTests()
    {
        Host.Reset();
        _server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Url);
        Configuration.ServerAddress = null;
        _onLog = (condition, stackTrace, type) => _log.Add(type + " " + condition);
        Application.logMessageReceived += _onLog;
        // Static window data with an end hitch object is set before any reel code runs.
        SlotData.window = new NET_SlotInfo_Window();
        SlotData.window.spinTiming.endHitch = new NET_SlotInfo_SpinTiming_EndHitch();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= _onLog;
        _server.Stop();
    }

    [Fact]
    public void SpinLandsEveryReelOnTheServersStops()
    {
        SlotsGameManager game = new GameObject("Game").AddComponent<SlotsGameManager>();
        Assert.True(Host.RunUntil(() => game.Reels != null));

        game.Spin();
        Assert.True(Host.RunUntil(() => _log.Any(l => l.EndsWith("Spin complete"))));

        // Reads the logged stops line: the text after "stops " up to the first ";" is split on ",
        // " into one stop index per reel.
        int[] stops = _log.Single(l => l.Contains("Spin result: stops ")).Split("stops ")[1].Split(";")[0].Split(", ").Select(int.Parse).ToArray();
        for (int reel = 0; reel < game.Reels.Length; reel++)
        {
            List<string> strip = SlotData.symbol.reelSets.normal[0].reelStrips[reel].symbols;
            for (int row = 0; row < 3; row++)
            {
                // Row r shows strip[(stop + r) % count]. For example, a stop of 6 on an
                // eight-symbol strip shows indexes 6, 7, 0 as it wraps.
                Assert.Equal(strip[(stops[reel] + row) % strip.Count], game.Reels[reel].ReelResult[row].SymbolType);
            }
        }
        Assert.DoesNotContain(_log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void FailedSpinReportsTheLostConnectionAndItsButtonLoadsTheLobby()
    {
        List<string> scenes = new List<string>();
        Host.SceneLoading += scenes.Add;
        SlotsGameManager game = new GameObject("Game").AddComponent<SlotsGameManager>();
        Assert.True(Host.RunUntil(() => game.Reels != null));
        // The next spin request gets status 500, which the game reports as a lost connection.
        _server.FailNext("spin", 500, "{\"code\":77,\"message\":\"down\"}");

        game.Spin();

        Assert.True(Host.RunUntil(() => GameObject.Find("OkayButton") != null));
        Assert.Equal("LOST CONNECTION", UnityEngine.Object.FindObjectOfType<SpinErrorWindow>().GetComponentsInChildren<UILabel>(false).Single(l => l.name == "Header").strokeText);
        // Invokes the button's click handlers directly; the only scene load they trigger is
        // "Lobby".
        EventDelegate.Execute(GameObject.Find("OkayButton").GetComponent<UIButton>().onClick);
        Assert.Equal(new[] { "Lobby" }, scenes);
    }

    [Fact]
    public void SpinCurveTimesDistancesHitchAndPauses()
    {
        SpinCurve curve = new SpinCurve(2000, 300, 300, 1000, 20);
        SpinCurve.CurveAdjustment adjustment = new SpinCurve.CurveAdjustment();
        int additional = 0;
        // With no adjustment, Duration returns 2800 and sets additional to 300.
        Assert.Equal(2800, curve.Duration(adjustment, true, ref additional));
        Assert.Equal(300, additional);
        adjustment.InfiniteSpin(T0, true);
        // Records an infinite spin from T0 to T0 + 1500 ms, which lengthens the duration to 4000.
        adjustment.InfiniteSpin(T0.AddMilliseconds(1500), false);
        additional = 0;
        Assert.Equal(4000, curve.Duration(adjustment, false, ref additional));

        // The hitch peaks halfway through its 300 ms and comes back to rest.
        DateTime end = T0.AddSeconds(2);
        // Zero at the end time, 1000 at 150 ms and zero again at 300 ms; Hitching holds until 299
        // ms and stops at 300.
        Assert.Equal(0, curve.HitchDistance(false, T0, end, end, adjustment));
        Assert.Equal(1000, curve.HitchDistance(false, T0, end.AddMilliseconds(150), end, adjustment));
        Assert.Equal(0, curve.HitchDistance(false, T0, end.AddMilliseconds(300), end, adjustment));
        Assert.True(curve.Hitching(end.AddMilliseconds(299), end));
        Assert.False(curve.Hitching(end.AddMilliseconds(300), end));

        // A running pause counts up to now, a finished one stays, and paused time moves nothing.
        adjustment.Pause(T0.AddSeconds(1), true);
        // The pause starts at 1 s and is still running, so at 3 s it counts 2 s. After it ends at
        // 3 s it stays 2 s when measured at 9 s.
        Assert.Equal(TimeSpan.FromSeconds(2).Ticks, SpinCurve.CalculatePauseTicks(T0.AddSeconds(3), adjustment));
        adjustment.Pause(T0.AddSeconds(3), false);
        Assert.Equal(TimeSpan.FromSeconds(2).Ticks, SpinCurve.CalculatePauseTicks(T0.AddSeconds(9), adjustment));
        // Distance at 3 s with 2 s of pause equals distance at 1 s with none, so paused time is
        // taken out of elapsed time.
        Assert.Equal(curve.Distance(false, T0, T0.AddSeconds(1), end, new SpinCurve.CurveAdjustment()),
            curve.Distance(false, T0, T0.AddSeconds(3), end, adjustment));
    }

    [Fact]
    public void ReelWrapsAroundTheStripAndLandsOnTheStopFromAnyStart()
    {
        // Start and stop pairs include a wrap past the end (5 to 2), no movement (7 to 7), and a
        // stop at the strip's first symbol.
        foreach (int[] startAndStop in new[] { new[] { 0, 7 }, new[] { 5, 2 }, new[] { 7, 7 }, new[] { 3, 0 } })
        {
            Symbol[] symbols = MakeSymbols(5);
            Reel reel = MakeReel(0);
            ReelResult result = null;
            reel.SpinComplete += (sender, args) => result = args.Result;

            reel.SetStartingReelStopPosition(startAndStop[0]);
            reel.SetSymbols(ref symbols);
            // Five symbols cover rows -1 to 3 around the start, and the +8 keeps the index
            // non-negative: start 0, row -1 gives Strip[7], VASE.
            Assert.Equal(Enumerable.Range(-1, 5).Select(i => Strip[(startAndStop[0] + i + 8) % 8]), symbols.Select(s => s.SymbolType));

            SpinCurve curve = new SpinCurve(500, 0, 0, 0, 20);
            reel.StartSpin(curve, T0);
            int additional = 0;
            reel.Splice(curve, startAndStop[1], false, ref additional);
            reel.AdjustSpinCurve(0, T0, ref additional);
            // Steps simulated time in 10 ms increments for at most 5 s, stopping once SpinComplete
            // gives a result.
            for (DateTime time = T0; result == null && time < T0.AddSeconds(5); time = time.AddMilliseconds(10))
            {
                reel.UpdateReelSpin(ref symbols, time);
            }

            Assert.Equal(Enumerable.Range(0, 3).Select(i => Strip[(startAndStop[1] + i) % 8]), Enumerable.Range(0, 3).Select(i => result[i].SymbolType));
        }
    }

    [Fact]
    public void SpinManagerTakesOneResultUnlessQuickStopped()
    {
        // Normal curves run for 2000 ms, while the quick-stop curves run for 0.
        SpinManager manager = MakeSpinManager(2000, out Symbol[][] window);
        manager.StartSpinning(SpinManager.SpinType.NORMAL);
        Assert.Equal(SpinManager.SpinState.STARTED, manager.SpinningState);

        // The first CURRENT result is taken; the second CURRENT is ignored, and QUICK_STOP
        // replaces the stops with 3, 4.
        manager.SpinTo(SpinManager.SpinType.CURRENT, new[] { 1, 2 }, new bool[2]);
        Assert.Equal(SpinManager.SpinState.SPINNING_TO_RESULT, manager.SpinningState);
        manager.SpinTo(SpinManager.SpinType.CURRENT, new[] { 5, 5 }, new bool[2]);
        Assert.Equal(SpinManager.SpinState.SPINNING_TO_RESULT, manager.SpinningState);
        manager.SpinTo(SpinManager.SpinType.QUICK_STOP, new[] { 3, 4 }, new bool[2]);
        Assert.Equal(SpinManager.SpinState.QUICK_STOP, manager.SpinningState);

        RunUntilStopped(manager, ref window, 2);
        // Window index 1 is row 0, so stops 3 and 4 show Strip[3] J and Strip[4] WILD.
        Assert.Equal(new[] { "J", "WILD" }, window.Select(w => w[1].SymbolType));

        // Started with CURRENT, the next spin takes the last spin type's curves.
        manager.StartSpinning(SpinManager.SpinType.CURRENT);
        manager.SpinTo(SpinManager.SpinType.CURRENT, new[] { 2, 3 }, new bool[2]);
        RunUntilStopped(manager, ref window, 2);
        // Stops 2 and 3 show Q and J.
        Assert.Equal(new[] { "Q", "J" }, window.Select(w => w[1].SymbolType));
    }

    [Fact]
    public void SpinManagerSpinsOnWithoutAResultAndHoldsWhilePaused()
    {
        // Zero-length curves with the manager paused before starting. With no result given, it
        // must still reach infinite spinning within 2 s.
        SpinManager manager = MakeSpinManager(0, out Symbol[][] window);
        manager.Pause(true);
        manager.StartSpinning(SpinManager.SpinType.NORMAL);
        DateTime infiniteBy = DateTime.UtcNow.AddSeconds(2);
        while (manager.SpinningState != SpinManager.SpinState.INFINITE_SPINNING && DateTime.UtcNow < infiniteBy)
        {
            manager.UpdateSpinEvents(ref window);
            Thread.Sleep(5);
        }
        Assert.Equal(SpinManager.SpinState.INFINITE_SPINNING, manager.SpinningState);

        // A result moves it to spinning to the result. Pausing again then holds that state for the
        // 1.5 s below.
        manager.SpinTo(SpinManager.SpinType.CURRENT, new[] { 6, 0 }, new bool[2]);
        Assert.Equal(SpinManager.SpinState.SPINNING_TO_RESULT, manager.SpinningState);
        manager.Pause(true);
        DateTime pausedUntil = DateTime.UtcNow.AddSeconds(1.5);
        while (DateTime.UtcNow < pausedUntil)
        {
            manager.UpdateSpinEvents(ref window);
            Thread.Sleep(5);
        }
        Assert.Equal(SpinManager.SpinState.SPINNING_TO_RESULT, manager.SpinningState);

        manager.Pause(false);
        RunUntilStopped(manager, ref window, 3);
        // After unpausing, stops 6 and 0 show LYRE and A.
        Assert.Equal(new[] { "LYRE", "A" }, window.Select(w => w[1].SymbolType));
    }

    [Fact]
    public void ReelSetManagerPicksSetsReportsChangesOnceAndAppliesSwaps()
    {
        // Normal holds sets 0 and 1, and freespin holds only set 0; each set has two reels.
        SlotData.symbol = new NET_SlotInfo_Symbols();
        SlotData.symbol.reelSets.normal.Add(MakeReelSet(0, "A", "K"));
        SlotData.symbol.reelSets.normal.Add(MakeReelSet(1, "Q", "J"));
        SlotData.symbol.reelSets.freespin.Add(MakeReelSet(0, "WILD", "ZEUS"));
        ReelSetManager manager = new ReelSetManager();

        // Setting the same key twice still reports reels 0 and 1 changed once.
        manager.Key = "freespin";
        manager.Key = "freespin";
        Assert.Equal("WILD", manager.GetReelSet(0)[0][0]);
        Assert.Equal(new[] { 0, 1 }, manager.GetChangedReels(new Dictionary<int, int>()).Keys.OrderBy(k => k));
        manager.Key = null;
        Assert.Equal("A", manager.GetReelSet(0)[0][0]);
        // CompleteSwaps clears what has been reported; until it runs, the same changes keep being
        // reported.
        manager.CompleteSwaps();

        // The map chooses a reel set per reel: reel 1 uses set 1, whose first symbol is J.
        Dictionary<int, string[]> changed = manager.GetChangedReels(new Dictionary<int, int> { { 1, 1 } });
        Assert.Equal(new[] { 1 }, changed.Keys);
        Assert.Equal("J", changed[1][0]);
        Assert.Equal(new[] { 1 }, manager.GetChangedReels(new Dictionary<int, int> { { 1, 1 } }).Keys);
        manager.CompleteSwaps();
        Assert.Empty(manager.GetChangedReels(new Dictionary<int, int> { { 1, 1 } }));
        // An empty map sends reel 1 back to set 0, so K is reported.
        Assert.Equal("K", manager.GetChangedReels(new Dictionary<int, int>())[1][0]);
        manager.CompleteSwaps();

        // Swaps are per reel. Reel 0 turns A into WILD, reel 1 has none, and only reel 0 is
        // reported changed.
        manager.Swaps = new List<Dictionary<string, string>> { new Dictionary<string, string> { { "A", "WILD" } }, new Dictionary<string, string>() };
        Assert.Equal(new[] { 0 }, manager.GetChangedReels(new Dictionary<int, int>()).Keys);
        Assert.Equal("WILD", manager.GetReelSet(0)[0][0]);
        // The swap applies to the returned copy; the source reel data still holds A.
        Assert.Equal("A", SlotData.symbol.reelSets.normal[0].reelStrips[0].symbols[0]);
        manager.CompleteSwaps();

        // No swaps at all: the strips come back as they are, and swaps given after that change their reels.
        manager.Swaps = new List<Dictionary<string, string>>();
        Assert.Equal("Q", manager.GetChangedReels(new Dictionary<int, int> { { 0, 1 } })[0][0]);
        manager.CompleteSwaps();
        manager.Swaps = new List<Dictionary<string, string>> { new Dictionary<string, string> { { "Q", "ZEUS" } }, new Dictionary<string, string>() };
        Dictionary<int, string[]> swapped = manager.GetChangedReels(new Dictionary<int, int> { { 0, 1 } });
        Assert.Equal(new[] { 0 }, swapped.Keys);
        Assert.Equal("ZEUS", swapped[0][0]);
    }

    [Fact]
    public void SymbolHoldsItsFrontInPlaceAndKeepsOnlyItsDefaultBacking()
    {
        Window window = new GameObject("Window").AddComponent<Window>();
        Symbol symbol = new GameObject("Symbol").AddComponent<Symbol>();
        symbol.Initialize(window);
        symbol.Position = new Vector3(4f, 2f, 0f);
        Animator front = new GameObject("front").AddComponent<Animator>();
        front.transform.position = new Vector3(1f, 0f, 0f);

        // SetFront moves the front animator to the symbol's position.
        symbol.SetFront(front);
        Assert.Equal(symbol.Position, front.transform.position);

        Animator backing = new GameObject("backing").AddComponent<Animator>();
        Animator other = new GameObject("other").AddComponent<Animator>();
        Sprite plain = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
        symbol.SetDefaultBacking(backing);
        // Only the default backing stays under the symbol; the other animator is moved back under
        // the window when replaced by the sprite.
        symbol.SetBacking(plain);
        symbol.SetBacking(other);
        symbol.SetBacking(plain);
        Assert.Same(symbol.transform, backing.transform.parent);
        Assert.Same(window.transform, other.transform.parent);
        // Restoring the default backing leaves its object active.
        symbol.SetDefaultBacking();
        Assert.True(backing.gameObject.activeSelf);
    }

    [Fact]
    public void EvenUnifiedSymbolSitsHalfASymbolFurtherAlongTheReel()
    {
        foreach (int orientation in new[] { 0, 1 })
        {
            Reel reel = new Reel(null, 0);
            // Orientation 0 lays symbols along y and 1 along x; the remaining arguments match
            // MakeReel.
            reel.SetCMSData(Strip, orientation, 1f, 1f, 0, 2, 1, 1);
            Symbol[] symbols = MakeSymbols(2);

            reel.AddUnifiedSymbol(symbols[0], 0, false);
            reel.AddUnifiedSymbol(symbols[1], 0, true);

            // The even-flagged unified symbol sits half a unit below (orientation 0) or left
            // (orientation 1) of the odd one.
            Assert.Equal(symbols[0].Position - (orientation == 0 ? new Vector3(0f, 0.5f, 0f) : new Vector3(0.5f, 0f, 0f)), symbols[1].Position);
        }
    }

    [Fact]
    public void ReelSetDataNeedsSetZeroAndFallsBackToIt()
    {
        // A reel set list without set 0 throws, and a missing index falls back to set 0: index 4
        // gives reel 1's K.
        Assert.Throws<InvalidOperationException>(() => new ReelSetData(new List<NET_SlotInfo_ReelSet>()));
        ReelSetData data = new ReelSetData(new List<NET_SlotInfo_ReelSet> { MakeReelSet(0, "A", "K") });
        Assert.Equal("K", data.GetReelSet(4)[1][0]);
    }

    /// <summary>
    /// Two reels of two symbols each: the given symbol followed by VASE.
    /// </summary>
    private static NET_SlotInfo_ReelSet MakeReelSet(int index, string first, string second)
    {
        NET_SlotInfo_ReelSet set = new NET_SlotInfo_ReelSet { reelSetIndex = index };
        set.reelStrips.Add(new NET_SlotInfo_ReelStrip { symbols = new List<string> { first, "VASE" } });
        set.reelStrips.Add(new NET_SlotInfo_ReelStrip { symbols = new List<string> { second, "VASE" } });
        return set;
    }

    /// <summary>
    /// All symbols share one new Window.
    /// </summary>
    private static Symbol[] MakeSymbols(int count)
    {
        Window window = new GameObject("Window").AddComponent<Window>();
        Symbol[] symbols = new Symbol[count];
        for (int i = 0; i < count; i++)
        {
            symbols[i] = new GameObject("Symbol").AddComponent<Symbol>();
            symbols[i].Initialize(window);
        }
        return symbols;
    }

    private static Reel MakeReel(int id)
    {
        Reel reel = new Reel(null, id);
        // Eight-symbol Strip, orientation 0; the remaining arguments match those used for the
        // unified-symbol test.
        reel.SetCMSData(Strip, 0, 1f, 1f, 0, 2, 1, 1);
        return reel;
    }

    private static SpinManager MakeSpinManager(int spinTime, out Symbol[][] window)
    {
        SpinManager manager = new SpinManager();
        // One row a spin type; CURRENT has none of its own.
        SpinCurve[,] curves = new SpinCurve[(int)SpinManager.SpinType.CURRENT, 2];
        for (int type = 0; type < curves.GetLength(0); type++)
        {
            for (int i = 0; i < 2; i++)
            {
                // Quick-stop curves have zero spin time; every other type uses spinTime.
                curves[type, i] = new SpinCurve(type == (int)SpinManager.SpinType.QUICK_STOP ? 0 : spinTime, 0, 0, 0, 20);
            }
        }
        manager.SetCMSData(new[] { MakeReel(0), MakeReel(1) }, curves);
        window = new[] { MakeSymbols(5), MakeSymbols(5) };
        // Places both reels' windows at stop 0 before any spin.
        manager.InitWindow(ref window, new int[2]);
        return manager;
    }

    /// <summary>
    /// Polls at least once, then until STOPPED or the wall-clock limit, and fails the test if the
    /// manager has not stopped.
    /// </summary>
    private static void RunUntilStopped(SpinManager manager, ref Symbol[][] window, float seconds)
    {
        DateTime until = DateTime.UtcNow.AddSeconds(seconds);
        do
        {
            manager.UpdateSpinEvents(ref window);
            Thread.Sleep(5);
        }
        while (manager.SpinningState != SpinManager.SpinState.STOPPED && DateTime.UtcNow < until);
        Assert.Equal(SpinManager.SpinState.STOPPED, manager.SpinningState);
    }
}
