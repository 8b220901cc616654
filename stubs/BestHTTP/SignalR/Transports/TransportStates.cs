// Stand-in for the Best HTTP asset's SignalR transport states (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.SignalR.Transports
{
    public enum TransportStates
    {
    }
}
