/// <summary>
/// Banner positions start at 1, so a default value of 0 matches neither member.
/// </summary>
public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM = 2
}
