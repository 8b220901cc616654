/// <summary>
/// Pick modifier kinds. PayoutMultiplier is 0 and so is the default.
/// </summary>
public enum ModPickEventType
{
	PayoutMultiplier,
	CumulativeModifier,
	Trap
}
