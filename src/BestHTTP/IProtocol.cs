/*
 * Contract exposing whether a protocol is closed, plus a HandleEvents step.
 */
namespace BestHTTP
{
	public interface IProtocol
	{
		bool IsClosed { get; }

		void HandleEvents();
	}
}
