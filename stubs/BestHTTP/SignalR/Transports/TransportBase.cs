// Stand-in for the Best HTTP asset's SignalR transport base (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.SignalR.Transports
{
    public class TransportBase
    {
    }
}
