/// <summary>
/// Bonus kinds in a payload. None is 0 and so is the default.
/// </summary>
public enum PayloadBonusType
{
	None,
	FreeSpins,
	Pick,
	Multiplier,
	PickFreeSpins,
	PickMultiplier,
	PickMiniGame
}
