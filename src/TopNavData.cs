/// <summary>
/// Value type holding one Y offset. A default instance holds 0.
/// </summary>
public struct TopNavData
{
	public float CreditsChipCollectYOffset;
}
