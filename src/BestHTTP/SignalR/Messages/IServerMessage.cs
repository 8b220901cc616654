/*
 * Server message contract: a MessageTypes kind plus parsing from a raw object.
 */
namespace BestHTTP.SignalR.Messages
{
	public interface IServerMessage
	{
		MessageTypes Type { get; }

		void Parse(object data);
	}
}
