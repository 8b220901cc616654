/*
 * Event data for a shown win: the amount as an unsigned long and whether it triggered a bonus.
 * Only the constructor or a subclass sets them.
 */
namespace Welnetec.Bonus.V1
{
    using System;

    public class ShowWinEventArgs : EventArgs
    {
        public ShowWinEventArgs(ulong winAmount, bool triggeredBonus)
        {
            WinAmount = winAmount;
            TriggeredBonus = triggeredBonus;
        }

        public ulong WinAmount { get; protected set; }
        public bool TriggeredBonus { get; protected set; }
    }
}
