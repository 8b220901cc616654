// Stand-in for the Facebook SDK for Unity (plain, in memory): the signed-in player's access token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }
}
