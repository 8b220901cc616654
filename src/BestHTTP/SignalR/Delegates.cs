/*
 * Callback signatures a SignalR Connection raises for close, connect, errors, non-hub messages,
 * request preparation and state changes.
 */
namespace BestHTTP.SignalR
{
	public delegate void OnClosedDelegate(Connection connection);

	public delegate void OnConnectedDelegate(Connection connection);

	public delegate void OnErrorDelegate(Connection connection, string error);

	public delegate void OnNonHubMessageDelegate(Connection connection, object data);

	public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);

	/// <summary>
	/// Receives both the previous state and the new state.
	/// </summary>
	public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}
