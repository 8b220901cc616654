// Stand-in for the Facebook SDK for Unity: the result of a login.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
