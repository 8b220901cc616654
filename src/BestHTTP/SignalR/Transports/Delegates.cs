/*
 * Callback for a SignalR transport moving from one state to another.
 */
namespace BestHTTP.SignalR.Transports
{
	public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
