// Stand-in for the Best HTTP asset's server-sent events message (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.ServerSentEvents
{
    public class Message
    {
    }
}
