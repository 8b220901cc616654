// Stand-in for the Best HTTP asset's WebSocket (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.WebSocket
{
    public class WebSocket
    {
    }
}
