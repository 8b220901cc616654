namespace Welnetec.V1
{
    using System.Collections.Generic;
    using System.Linq;
    using Welnetec.Slots.Reels.V1;

    /// <summary>
    /// What the evaluator needs from a machine's slot info: the base reels and strips, the paylines,
    /// the pays, the wilds and the minimum bet.
    /// </summary>
    public class ServerData
    {
        public ServerData(NET_SlotInfo_Slot slot)
        {
            NET_SlotInfo_BetLevel betLevel = slot.game.betlevel;
            MinBet = betLevel.betCoins[betLevel.minBetIndex];

            // The base game plays reel set 0 of the normal sets; the window offsets give each reel's
            // visible rows, the stop being the row at offset 0.
            NET_SlotInfo_ReelSet reelSet = slot.symbols.reelSets.normal.Find(o => o.reelSetIndex == 0);
            NET_SlotInfo_Layout layout = slot.window.standard;
            List<NET_SlotInfo_SymbolSwap> swaps = slot.symbols.symbolSwapDefault;
            Reels = new List<ReelData>();
            ReelStrips = new List<ReelStripData>();
            for (int i = 0; i < reelSet.reelStrips.Count; i++)
            {
                int top = layout.reelTopOffsets[i];
                Dictionary<string, string> substitutions = i < swaps.Count ? swaps[i].swaps.ConvertToDictionary() : new Dictionary<string, string>();
                Reels.Add(new ReelData(i, layout.reelBottomOffsets[i] - top + 1, -top, substitutions));
                ReelStrips.Add(new ReelStripData(reelSet.reelStrips[i].symbols));
            }

            Paylines = slot.paylines.paylines.Select(o => o.payline).ToList();
            Pays = slot.pays.normal.ToDictionary(o => o.symbol, o => o.pay);
            Wilds = slot.symbols.symbolTypes.wilds;
        }

        public long MinBet { get; protected set; }
        public List<ReelData> Reels { get; protected set; }
        public List<ReelStripData> ReelStrips { get; protected set; }

        /// <summary>
        /// Each payline holds one window row per reel, 0 being the top row.
        /// </summary>
        public List<List<int>> Paylines { get; protected set; }

        /// <summary>
        /// A symbol's pay for N in a row from the left is at index N - 1, in units of the bet.
        /// </summary>
        public Dictionary<string, List<int>> Pays { get; protected set; }
        public List<string> Wilds { get; protected set; }
    }
}
