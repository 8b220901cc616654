// Stand-in for the Facebook SDK for Unity (plain, in memory): the answer of a login or a token refresh.
namespace Facebook.Unity
{
    internal class LoginResult : ILoginResult, IAccessTokenRefreshResult
    {
        public LoginResult(AccessToken token)
        {
            AccessToken = token;
            RawResult = token == null
                ? "{\"cancelled\":true}"
                : string.Format("{{\"user_id\":\"{0}\",\"access_token\":\"{1}\"}}", token.UserId, token.TokenString);
        }

        public AccessToken AccessToken { get; private set; }
        public string Error { get; private set; }
        public string RawResult { get; private set; }
    }
}
