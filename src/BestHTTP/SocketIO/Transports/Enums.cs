/*
 * SocketIO transport states and kinds. Connecting and Polling are the defaults.
 */
namespace BestHTTP.SocketIO.Transports
{
	public enum TransportStates
	{
		Connecting,
		Opening,
		Open,
		Closed,
		Paused
	}

	public enum TransportTypes
	{
		Polling,
		WebSocket
	}
}
