// Stand-in for the Best HTTP asset's SignalR connection (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.SignalR
{
    public class Connection
    {
    }
}
