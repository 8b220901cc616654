/*
 * EventSource connection states, in order from Initial (0) to Closed (5).
 */
namespace BestHTTP.ServerSentEvents
{
	public enum States
	{
		Initial,
		Connecting,
		Open,
		Retrying,
		Closing,
		Closed
	}
}
