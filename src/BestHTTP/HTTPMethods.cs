/*
 * HTTP verbs stored as a byte, from Get at 0 to Patch at 5.
 */
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch
	}
}
