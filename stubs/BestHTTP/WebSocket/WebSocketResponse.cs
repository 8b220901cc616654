// Stand-in for the Best HTTP asset's WebSocket response (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.WebSocket
{
    public class WebSocketResponse : HTTPResponse
    {
    }
}
