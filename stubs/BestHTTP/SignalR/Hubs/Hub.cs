// Stand-in for the Best HTTP asset's SignalR hub (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
    }
}
