/*
 * A singleton that tracks one open bonus round. PlayGame marks the round as playing and keeps the
 * multiplier; SetResults stores and logs the result and closes the round. PlayGame does not check
 * CanPlay.
 */
namespace Welnetec.Bonus.V1
{
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Plays one round at a time: a round starts with PlayGame and ends when its results are set.
    /// </summary>
    public class BonusController : MonoSingleton<BonusController>
    {
        private bool _playing;

        public int BetMultiplier { get; private set; }
        public BonusResult Results { get; private set; }

        public bool CanPlay()
        {
            return !_playing;
        }

        public void PlayGame(int betMultiplier)
        {
            _playing = true;
            BetMultiplier = betMultiplier;
            Debug.Log("Round started at bet multiplier " + betMultiplier);
        }

        public void SetResults(BonusResult result)
        {
            Results = result;
            // Stops and Windows are read at the same index, so Windows needs at least as many
            // entries as Stops.
            for (int i = 0; i < result.Stops.Count; i++)
            {
                Debug.Log(string.Format("{0} spin {1}: stops {2}, window {3}", result.BonusName, i + 1,
                    string.Join(",", result.Stops[i]), string.Join(" | ", result.Windows[i].Select(r => string.Join(",", r)))));
            }
            foreach (var win in result.Wins)
            {
                // Paylines are logged one-based, so Payline 0 prints as 1.
                Debug.Log(string.Format("Payline {0} pays {1}", win.Payline + 1, win.WinAmount));
            }
            _playing = false;
        }
    }
}
