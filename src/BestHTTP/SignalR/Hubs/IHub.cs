/*
 * Hub contract: a bound Connection, outgoing calls, lookup of sent ids, closing, and handling of
 * server calls and messages.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
	public interface IHub
	{
		Connection Connection { get; set; }

		bool Call(ClientMessage msg);

		bool HasSentMessageId(ulong id);

		void Close();

		void OnMethod(MethodCallMessage msg);

		void OnMessage(IServerMessage msg);
	}
}
