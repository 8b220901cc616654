// Stand-in for the Facebook SDK for Unity: what every result carries.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
}
