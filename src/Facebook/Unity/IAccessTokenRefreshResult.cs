/*
 * Result of an access token refresh, extending IResult with the token.
 */
namespace Facebook.Unity
{
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
