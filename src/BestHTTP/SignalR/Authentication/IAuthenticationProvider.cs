/*
 * Pluggable SignalR authentication. A provider starts authentication, reports success or failure
 * through events, and prepares each outgoing request according to its RequestTypes kind.
 */
namespace BestHTTP.SignalR.Authentication
{
	public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);

	public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

	public interface IAuthenticationProvider
	{
		event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;

		event OnAuthenticationFailedDelegate OnAuthenticationFailed;

		bool IsPreAuthRequired { get; }

		void StartAuthentication();

		void PrepareRequest(HTTPRequest request, RequestTypes type);
	}
}
