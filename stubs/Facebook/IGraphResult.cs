// Stand-in for the Facebook SDK for Unity: the result of a graph query.
namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
    }
}
