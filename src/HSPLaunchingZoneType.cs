/// <summary>
/// Launching zone choices. ALPHA_KR is 0 and so is the default value.
/// </summary>
public enum HSPLaunchingZoneType
{
	ALPHA_KR,
	ALPHA_JP,
	KAKAOGAME,
	REAL_JP,
	REAL_US,
	REAL_TOAST,
	REAL_TOAST_CN
}
