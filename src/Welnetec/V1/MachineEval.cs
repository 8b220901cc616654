namespace Welnetec.V1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Welnetec.Bonus.V1;
    using Welnetec.Slots.Bonus.Reel.V1;
    using Welnetec.Slots.Reels.V1;

    /// <summary>
    /// Evaluates base-game spins locally: a random stop per reel, then each payline left to right.
    /// </summary>
    public class MachineEval
    {
        private const string BASE = "Base";

        protected ServerData Data;
        protected List<EvalReel> Reels;

        public MachineEval(ServerData serverData)
        {
            Data = serverData;
            Reels = new List<EvalReel>();
            for (int i = 0; i < Data.Reels.Count; i++)
            {
                Reels.Add(new EvalReel(Data.Reels[i], Data.ReelStrips[i]));
            }
        }

        public void ResetEvaluation()
        {
            foreach (EvalReel reel in Reels)
            {
                reel.Reset();
            }
        }

        /// <summary>
        /// Plays spins spins of the named bonus; only the base game is known.
        /// </summary>
        public BonusResult TriggerBonus(string bonusName, int spins)
        {
            if (bonusName != BASE)
            {
                throw new ArgumentException("Unknown bonus: " + bonusName);
            }

            BonusResult result = new BonusResult(bonusName);
            for (int s = 0; s < spins; s++)
            {
                int[] stops = new int[Reels.Count];
                string[][] window = new string[Reels.Count][];
                for (int i = 0; i < Reels.Count; i++)
                {
                    stops[i] = Reels[i].Populate(UnityEngine.Random.Range(0, Data.ReelStrips[i].Length), false);
                    window[i] = Reels[i].GetSymbols().ToArray();
                }
                result.Stops.Add(stops);
                result.Windows.Add(window);
                EvaluatePaylines(window, result);
            }
            return result;
        }

        /// <summary>
        /// A line pays its first symbol that is not wild (wilds stand in for it) for the run from the
        /// leftmost reel; a line of wilds only pays as wilds.
        /// </summary>
        protected void EvaluatePaylines(string[][] window, BonusResult result)
        {
            for (int p = 0; p < Data.Paylines.Count; p++)
            {
                List<int> payline = Data.Paylines[p];
                string lineSymbol = null;
                int count = 0;
                for (int reel = 0; reel < payline.Count; reel++)
                {
                    string symbol = window[reel][payline[reel]];
                    bool wild = Data.Wilds.Contains(symbol);
                    if (lineSymbol == null && !wild)
                    {
                        lineSymbol = symbol;
                    }
                    else if (!wild && symbol != lineSymbol)
                    {
                        break;
                    }
                    count++;
                }

                lineSymbol = lineSymbol ?? window[0][payline[0]];
                List<int> pays;
                if (Data.Pays.TryGetValue(lineSymbol, out pays) && count <= pays.Count && pays[count - 1] > 0)
                {
                    result.Wins.Add(new ShowReelWinEventArgs((ulong)pays[count - 1], false, 1f, p, ReelPayEvalType.Payline));
                }
            }
        }
    }
}
