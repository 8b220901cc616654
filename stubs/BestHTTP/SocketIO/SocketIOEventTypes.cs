// Stand-in for Best HTTP's Socket.IO: the Socket.IO packet types, with Socket.IO's numbers.
namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes
    {
        Unknown = -1,
        Connect = 0,
        Disconnect = 1,
        Event = 2,
        Ack = 3,
        Error = 4,
        BinaryEvent = 5,
        BinaryAck = 6
    }
}
