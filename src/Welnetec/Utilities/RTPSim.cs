namespace Welnetec.Utilities
{
    using System.Collections;
    using UnityEngine;
    using Welnetec.Bonus.V1;
    using Welnetec.V1;

    /// <summary>
    /// Payout-rate simulation over the loaded machine, run as a coroutine.
    /// </summary>
    public static class RTPSim
    {
        private const int ROUNDS_PER_FRAME = 1000;

        /// <summary>
        /// Plays iterations rounds of spins spins each, every payline staked the minimum bet times
        /// betMultiplier, yielding a frame every 1000 rounds, and logs the totals and the payout
        /// rate; logProgress also logs the count at each yield.
        /// </summary>
        public static IEnumerator SimulatorInEditor(string bonusName, int spins, int betMultiplier, int iterations, bool logProgress)
        {
            ServerData data = MachineDataLoader.Instance.machineData.ServerData;
            MachineEval eval = new MachineEval(data);
            long bet = data.MinBet * betMultiplier * data.Paylines.Count;
            ulong totalBet = 0;
            ulong totalWin = 0;
            for (int i = 1; i <= iterations; i++)
            {
                eval.ResetEvaluation();
                BonusResult result = eval.TriggerBonus(bonusName, spins);
                totalBet += (ulong)(bet * spins);
                totalWin += result.TotalWin(data.MinBet, betMultiplier, true);
                if (i % ROUNDS_PER_FRAME == 0)
                {
                    if (logProgress)
                    {
                        Debug.Log(string.Format("RTP Sim: {0}/{1} rounds", i, iterations));
                    }
                    yield return null;
                }
            }
            Debug.Log(string.Format("RTP Sim {0}: {1} rounds, total bet {2}, total win {3}, payout rate {4:0.00}%",
                bonusName, iterations, totalBet, totalWin, totalBet == 0 ? 0 : 100.0 * totalWin / totalBet));
        }
    }
}
