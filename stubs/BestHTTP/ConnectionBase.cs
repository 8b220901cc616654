// Stand-in for the Best HTTP asset's connection base (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP
{
    public class ConnectionBase
    {
    }
}
