/*
 * Tests ResultsFaker's keyboard-driven rounds and RTP simulation, along with the evaluation pieces
 * beneath it. These are MachineEval on a machine built in code, and EvalReel's window,
 * substitutions, locks and replacements on a five-symbol strip. Log messages are captured for the
 * life of each test and unhooked in Dispose, and the faker tests assert on the exact text it logs.
 * Rounds advance on Host frames, so each check waits with RunUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Welnetec.Bonus.V1;
using Welnetec.Slots.Reels.V1;
using Welnetec.V1;
using Xunit;

public class ResultsFakerTests : IDisposable
{
    private readonly List<string> _log = new List<string>();
    private readonly Application.LogCallback _onLog;

    public ResultsFakerTests()
    {
        Host.Reset();
        _onLog = (condition, stackTrace, type) => _log.Add(condition);
        Application.logMessageReceived += _onLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= _onLog;
    }

    private ResultsFaker StartFaker(float delay)
    {
        ResultsFaker faker = new GameObject("ResultsFaker").AddComponent<ResultsFaker>();
        // Each round's result waits for this delay. 3000 iterations is the round count the
        // simulation log assertions expect.
        faker.ResultsDelay = delay;
        faker.RtpSimulatorIterations = 3000;
        Host.RunFrame();
        return faker;
    }

    [Fact]
    public void SpaceRoundLogsTheWinThatPaylinesAndPaysGiveForTheDrawnStops()
    {
        StartFaker(0.1f);
        Host.PressKey(KeyCode.Space);
        Assert.True(Host.RunUntil(() => _log.Any(l => l.StartsWith("Total Win: "))));

        // The expected win is rebuilt from the zeus data. Each payline gives a row per reel, read
        // below that reel's stop and wrapping around the strip.
        NET_SlotInfo_Slot slot = JsonUtility.FromJson<NET_GetSlotInfo_S2C>(Resources.Load<TextAsset>("Data/zeus").text).slot;
        int[] stops = BonusController.Instance.Results.Stops.Single();
        long expected = 0;
        foreach (NET_SlotInfo_Payline line in slot.paylines.paylines)
        {
            // zeus shows rows 0..2 below each stop.
            string[] symbols = line.payline.Select((row, reel) =>
            {
                List<string> strip = slot.symbols.reelSets.normal[0].reelStrips[reel].symbols;
                return strip[(stops[reel] + row) % strip.Count];
            }).ToArray();
            // A line's symbol is its first non-wild, or WILD if every symbol is wild. The run
            // counts from the first reel while symbols match or are wild, and pay[count - 1] is
            // what it pays.
            string first = symbols.FirstOrDefault(s => s != "WILD") ?? "WILD";
            int count = symbols.TakeWhile(s => s == first || s == "WILD").Count();
            expected += slot.pays.normal.Single(p => p.symbol == first).pay[count - 1];
        }
        // The logged total is the summed pay times the first bet coin.
        Assert.Equal("Total Win: " + expected * slot.game.betlevel.betCoins[0], _log.Single(l => l.StartsWith("Total Win: ")));
    }

    [Fact]
    public void SReturnRunsTheSimulationAndLogsItsRate()
    {
        StartFaker(0.1f);
        // S then Return starts the simulation. Progress is logged at 2000 of 3000, and the last
        // line shows a total bet of 6000000, that is 2000 a round, with the rate given to two
        // decimals.
        Host.PressKey(KeyCode.S, KeyCode.Return);
        Assert.True(Host.RunUntil(() => _log.Any(l => l.Contains("payout rate")), 30f));

        Assert.Contains("Starting RTP Sim!!!", _log);
        Assert.Contains("RTP Sim: 2000/3000 rounds", _log);
        Assert.Matches(@"^RTP Sim Base: 3000 rounds, total bet 6000000, total win \d+, payout rate \d+\.\d\d%$", _log.Last());
    }

    [Fact]
    public void SecondSpaceWhileARoundIsPendingIsIgnored()
    {
        // A 0.3 second delay keeps the first round pending when the second Space arrives, so
        // CanPlay is false and the press is dropped.
        StartFaker(0.3f);
        Host.PressKey(KeyCode.Space);
        Host.RunFrame();
        Host.PressKey(KeyCode.Space);
        Host.RunFrame();
        Assert.False(BonusController.Instance.CanPlay());
        Assert.True(Host.RunUntil(() => _log.Any(l => l.StartsWith("Total Win: "))));
        // Another half second shows that no second round was queued.
        Host.RunUntil(() => false, 0.5f);

        Assert.Single(_log, l => l.StartsWith("Round started"));
        Assert.Single(_log, l => l.StartsWith("Total Win: "));
        Assert.True(BonusController.Instance.CanPlay());
    }

    // One row a reel, strips of one symbol each, one straight payline; W is wild.
    private static ServerData Machine(params string[] reels)
    {
        // Each reel is a one-symbol strip with no extra rows, so every stop shows that symbol. The
        // only payline reads row 0 across four reels, and the single bet is 10.
        NET_SlotInfo_Slot slot = new NET_SlotInfo_Slot();
        slot.game.betlevel = new NET_SlotInfo_BetLevel { betCoins = new List<long> { 10 } };
        NET_SlotInfo_ReelSet set = new NET_SlotInfo_ReelSet { reelSetIndex = 0, reelStrips = new List<NET_SlotInfo_ReelStrip>() };
        foreach (string symbol in reels)
        {
            set.reelStrips.Add(new NET_SlotInfo_ReelStrip { symbols = new List<string> { symbol } });
            slot.window.standard.reelTopOffsets.Add(0);
            slot.window.standard.reelBottomOffsets.Add(0);
        }
        slot.symbols.reelSets.normal.Add(set);
        slot.symbols.symbolTypes.wilds.Add("W");
        slot.paylines.paylines.Add(new NET_SlotInfo_Payline { payline = new List<int> { 0, 0, 0, 0 } });
        slot.pays.normal.Add(new NET_SlotInfo_Pay { symbol = "A", pay = new List<int> { 0, 2, 10, 50 } });
        slot.pays.normal.Add(new NET_SlotInfo_Pay { symbol = "W", pay = new List<int> { 0, 5, 20, 100 } });
        return new ServerData(slot);
    }

    [Theory]
    [InlineData("A,W,A,B", 100)]
    [InlineData("W,W,A,B", 100)]
    [InlineData("W,W,W,A", 500)]
    [InlineData("W,W,W,W", 1000)]
    [InlineData("A,B,A,A", 0)]
    public void WildsStandInForTheLinesFirstOtherSymbol(string reels, int win)
    {
        // A,W,A,B counts the W as A, and three A pay 10, times 10 gives 100. W,W,W,A makes four A
        // for 50, giving 500. W,W,W,W pays W's 100, giving 1000. A,B,A,A breaks at B, and one A
        // pays 0.
        MachineEval eval = new MachineEval(Machine(reels.Split(',')));
        BonusResult result = eval.TriggerBonus("Base", 1);

        Assert.Equal((ulong)win, result.TotalWin(10, 1, true));
    }

    /// <summary>
    /// Five symbols let a three-row window wrap around the strip's end.
    /// </summary>
    private static readonly ReelStripData Strip = new ReelStripData(new List<string> { "A", "B", "C", "D", "E" });

    [Fact]
    public void PopulateShowsTheWindowFromTheHomeSegmentWrappingAroundTheStrip()
    {
        // With this ReelData the window starts one row above the stop: stop 2 shows B,C,D, stop 0
        // wraps to E,A,B, and stop 4 wraps to D,E,A.
        EvalReel reel = new EvalReel(new ReelData(0, 3, 1, new Dictionary<string, string>()), Strip);

        Assert.Equal(2, reel.Populate(2, false));
        Assert.Equal(new[] { "B", "C", "D" }, reel.GetSymbols());
        Assert.Equal(0, reel.Populate(0, false));
        Assert.Equal(new[] { "E", "A", "B" }, reel.GetSymbols());
        reel.Populate(4, false);
        Assert.Equal(new[] { "D", "E", "A" }, reel.GetSymbols());
        // Reset empties the window until the next Populate.
        reel.Reset();
        Assert.Empty(reel.GetSymbols());
    }

    [Fact]
    public void SubstitutionsOverrideDefaultsFromTheNextPopulate()
    {
        // Substitutions apply when the window is filled, so new ones change nothing until
        // Populate. The new map's A to K overrides the default A to W, and removing it brings back
        // the default.
        EvalReel reel = new EvalReel(new ReelData(0, 3, 0, new Dictionary<string, string> { { "A", "W" } }), Strip);
        reel.Populate(0, false);
        Assert.Equal(new[] { "W", "B", "C" }, reel.GetSymbols());

        reel.SetSymbolSubstitutions(new Dictionary<string, string> { { "A", "K" }, { "C", "Q" } });
        Assert.Equal(new[] { "W", "B", "C" }, reel.GetSymbols());
        reel.Populate(0, false);
        Assert.Equal(new[] { "K", "B", "Q" }, reel.GetSymbols());

        reel.RemoveSymbolSubstitution("A");
        reel.Populate(0, false);
        Assert.Equal(new[] { "W", "B", "Q" }, reel.GetSymbols());
        reel.RemoveAllSymbolSubstitutions();
        reel.Populate(0, false);
        Assert.Equal(new[] { "W", "B", "C" }, reel.GetSymbols());
    }

    [Fact]
    public void LockedReelsKeepTheirStopAndLockingReelsNeverUnlock()
    {
        EvalReel reel = new EvalReel(new ReelData(0, 1, 0, new Dictionary<string, string>()), Strip);
        // Lock pins stop 3 whatever Populate asks for, until Unlock. A reel built with true and 4
        // starts locked at 4 and ignores both Lock and Unlock, so it always shows E.
        reel.Lock(3);
        Assert.Equal(3, reel.Populate(1, false));
        reel.Unlock();
        Assert.Equal(1, reel.Populate(1, false));

        EvalReel locking = new EvalReel(new ReelData(1, 1, 0, new Dictionary<string, string>(), true, 4), Strip);
        Assert.Equal(4, locking.Populate(1, false));
        locking.Lock(2);
        Assert.Equal(4, locking.Populate(1, false));
        locking.Unlock();
        Assert.Equal(4, locking.Populate(0, false));
        Assert.Equal(new[] { "E" }, locking.GetSymbols());
    }

    [Fact]
    public void ReplacingSymbolsChangesOnlyTheGivenIndex()
    {
        EvalReel reel = new EvalReel(new ReelData(0, 3, 0, new Dictionary<string, string>()), Strip);
        reel.Populate(0, false);
        // The two methods take index and symbol in opposite orders. An index past the three-row
        // window throws and changes nothing.
        reel.ReplaceSymbolByIndex("W", 1);
        reel.ReplaceSymbolAtLocation(2, "K");
        Assert.Equal(new[] { "A", "W", "K" }, reel.GetSymbols());

        Assert.Throws<ArgumentOutOfRangeException>(() => reel.ReplaceSymbolByIndex("Q", 3));
        Assert.Equal(new[] { "A", "W", "K" }, reel.GetSymbols());
        reel.ReplaceAllSymbols("Z");
        Assert.Equal(new[] { "Z", "Z", "Z" }, reel.GetSymbols());
    }
}
