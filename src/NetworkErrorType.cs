/// <summary>
/// Network error kinds, each with a StringValue text. The last two both carry 410, written in
/// different formats.
/// </summary>
public enum NetworkErrorType
{
	[StringValue("501")]
	STATUS_CODE_MAINTENANCE,
	[StringValue("502")]
	STATUS_CODE_BAD_GATEWAY,
	[StringValue("503")]
	STATUS_CODE_UNAVAILABLE,
	[StringValue("410")]
	STATUS_CODE_APP_VERSION_NOT_SUPPORTED,
	[StringValue("(410) gone")]
	SOCKET_APP_VERSION_NOT_SUPPORTED
}
