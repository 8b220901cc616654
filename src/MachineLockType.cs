/// <summary>
/// Lock kinds. Unlocked is 0, so a default value reads as Unlocked.
/// </summary>
public enum MachineLockType
{
	Unlocked,
	XPLevel
}
