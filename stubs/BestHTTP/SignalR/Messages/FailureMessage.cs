// Stand-in for the Best HTTP asset's SignalR failure message (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.SignalR.Messages
{
    public class FailureMessage
    {
    }
}
