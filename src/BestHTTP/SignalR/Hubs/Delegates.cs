/*
 * Hub callbacks for incoming method calls, and for the failure, progress or result of a message
 * the client sent.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
	public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

	/// <summary>
	/// Arguments arrive as a params object array, so any number of them is accepted.
	/// </summary>
	public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

	public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

	public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

	public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}
