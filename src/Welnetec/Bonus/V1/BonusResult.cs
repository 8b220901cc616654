namespace Welnetec.Bonus.V1
{
    using System.Collections.Generic;
    using Welnetec.Slots.Bonus.Reel.V1;

    /// <summary>
    /// One bonus round: each spin's stops and window, and every line win in units of the bet.
    /// </summary>
    public class BonusResult
    {
        public BonusResult(string bonusName)
        {
            BonusName = bonusName;
            Stops = new List<int[]>();
            Windows = new List<string[][]>();
            Wins = new List<ShowReelWinEventArgs>();
        }

        public string BonusName { get; protected set; }
        public List<int[]> Stops { get; protected set; }

        /// <summary>
        /// Per spin, per reel, the visible symbols from the top.
        /// </summary>
        public List<string[][]> Windows { get; protected set; }
        public List<ShowReelWinEventArgs> Wins { get; protected set; }

        /// <summary>
        /// The line pays times bet times multiplier; each win's own multiplier counts only when
        /// applyWinMultipliers is set.
        /// </summary>
        public ulong TotalWin(long bet, int multiplier, bool applyWinMultipliers)
        {
            double total = 0;
            foreach (ShowReelWinEventArgs win in Wins)
            {
                total += win.WinAmount * (applyWinMultipliers ? win.Multiplier : 1f);
            }
            return (ulong)(total * bet * multiplier);
        }
    }
}
