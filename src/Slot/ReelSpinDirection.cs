namespace Slot
{
	/// <summary>
	/// Way a reel spins, from NET_SlotInfo_Layout.reelOrientations: 0 and 3 are vertical, 1 and 2
	/// horizontal, and values below 2 are positive (Reel.IsVertical, Reel.IsPositive).
	/// </summary>
	public enum ReelSpinDirection
	{
		VERTICAL_POSITIVE,
		HORIZONTAL_POSITIVE,
		HORIZONTAL_NEGATIVE,
		VERTICAL_NEGATIVE
	}
}
