/// <summary>
/// Banner sizes are numbered 1 to 3, so a default value of 0 names none of them.
/// </summary>
public enum IronSourceBannerSize
{
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3
}
