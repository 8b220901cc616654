/// <summary>
/// Image proxy states. IDLE is 0 and thus the default.
/// </summary>
public enum ImageProxyState
{
	IDLE,
	WAITING_FOR_DOWNLOAD,
	HAS_DOWNLOAD
}
