// Stand-in for the Facebook SDK for Unity (plain, in memory): the answer of a graph query, a share or an
// app request.
namespace Facebook.Unity
{
    internal class GraphResult : IGraphResult, IShareResult, IAppRequestResult
    {
        public GraphResult(string rawResult, string error)
        {
            RawResult = rawResult;
            Error = error;
        }

        public string Error { get; private set; }
        public string RawResult { get; private set; }
    }
}
