/*
 * Protocol kinds. Unknown is 0, so an unset value reads as Unknown.
 */
namespace BestHTTP
{
	public enum SupportedProtocols
	{
		Unknown,
		HTTP,
		WebSocket,
		ServerSentEvents
	}
}
