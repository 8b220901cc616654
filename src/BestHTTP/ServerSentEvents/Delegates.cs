/*
 * Callback signatures raised by an EventSource for errors, messages, events, general notices,
 * retries and state changes.
 */
namespace BestHTTP.ServerSentEvents
{
	public delegate void OnErrorDelegate(EventSource eventSource, string error);

	public delegate void OnEventDelegate(EventSource eventSource, Message message);

	public delegate void OnGeneralEventDelegate(EventSource eventSource);

	public delegate void OnMessageDelegate(EventSource eventSource, Message message);

	/// <summary>
	/// This is the only callback here that returns a value, a bool.
	/// </summary>
	public delegate bool OnRetryDelegate(EventSource eventSource);

	public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
