// Stand-in for the Facebook SDK for Unity: the result of an app request dialog.
namespace Facebook.Unity
{
    public interface IAppRequestResult : IResult
    {
    }
}
