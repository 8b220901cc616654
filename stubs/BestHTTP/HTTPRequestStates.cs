// Stand-in for Best HTTP (Pro): the request states.
namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        TimedOut
    }
}
