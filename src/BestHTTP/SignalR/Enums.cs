/*
 * SignalR enumerations for connection states, message kinds, protocol versions, request kinds and
 * transport kinds.
 */
namespace BestHTTP.SignalR
{
	public enum ConnectionStates
	{
		Initial,
		Authenticating,
		Negotiating,
		Connecting,
		Connected,
		Reconnecting,
		Closed
	}

	public enum MessageTypes
	{
		KeepAlive,
		Data,
		Multiple,
		Result,
		Failure,
		MethodCall,
		Progress
	}

	/// <summary>
	/// Stored as a byte. Protocol_2_0 is 0 and so is the default.
	/// </summary>
	public enum ProtocolVersions : byte
	{
		Protocol_2_0,
		Protocol_2_1,
		Protocol_2_2
	}

	public enum RequestTypes
	{
		Negotiate,
		Connect,
		Start,
		Poll,
		Send,
		Reconnect,
		Abort,
		Ping
	}

	public enum TransportTypes
	{
		WebSocket,
		ServerSentEvents,
		LongPoll
	}
}
