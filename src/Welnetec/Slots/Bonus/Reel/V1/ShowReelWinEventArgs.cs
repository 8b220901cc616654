/*
 * Carries one reel win to listeners: the base arguments hold the amount and bonus flag, and this
 * adds multiplier, payline and evaluation type.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
	using Welnetec.Bonus.V1;
	using Welnetec.Slots.Reels.V1;

	public class ShowReelWinEventArgs : ShowWinEventArgs
	{
		public ShowReelWinEventArgs(ulong winAmount, bool triggeredBonus, float multiplier, int payline, ReelPayEvalType winType ) : base(winAmount, triggeredBonus)
		{
			Multiplier = multiplier;
			Payline = payline;
			WinType = winType;
		}

		/// <summary>
		/// Setters are protected, so only this class or a subclass can change values after
		/// construction.
		/// </summary>
		public float Multiplier { get; protected set; }
		public int Payline { get; protected set; }
		public ReelPayEvalType WinType { get; protected set; }
	}
}
