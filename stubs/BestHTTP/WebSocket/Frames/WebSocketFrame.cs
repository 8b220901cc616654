// Stand-in for the Best HTTP asset's WebSocket frame (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.WebSocket.Frames
{
    public class WebSocketFrame
    {
    }
}
