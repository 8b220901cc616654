/*
 * Reasons a request may be retried. None is 0, which is the default.
 */
namespace BestHTTP
{
	internal enum RetryCauses
	{
		None,
		Reconnect,
		Authenticate,
		ProxyAuthenticate
	}
}
