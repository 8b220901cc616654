/*
 * Hub message contract that exposes an unsigned 64-bit invocation id.
 */
namespace BestHTTP.SignalR.Messages
{
	public interface IHubMessage
	{
		ulong InvocationId { get; }
	}
}
