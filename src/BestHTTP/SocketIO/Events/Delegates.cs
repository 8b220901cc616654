/*
 * SocketIO callbacks that take the socket, the packet and any number of arguments.
 */
namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);

	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
