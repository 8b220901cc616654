// Stand-in for the Best HTTP asset's WebSocket frame reader (name only: the game's BestHTTP skeleton refers to it).
namespace BestHTTP.WebSocket.Frames
{
    public class WebSocketFrameReader
    {
    }
}
