// Stand-in for Best HTTP's Socket.IO: the Engine.IO packet types, with Engine.IO's numbers.
namespace BestHTTP.SocketIO
{
    public enum TransportEventTypes
    {
        Unknown = -1,
        Open = 0,
        Close = 1,
        Ping = 2,
        Pong = 3,
        Message = 4,
        Upgrade = 5,
        Noop = 6
    }
}
