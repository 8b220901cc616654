namespace Welnetec.Sockets
{
    /// <summary>
    /// Socket.IO packet types with Socket.IO's numbers (cast to and from BestHTTP's
    /// SocketIOEventTypes); the string values are the event names the web page's socket uses.
    /// </summary>
    public enum SocketPacketType
    {
        Unknown = -1,

        [StringValue("connect")]
        Connect = 0,

        [StringValue("disconnect")]
        Disconnect = 1,

        [StringValue("event")]
        Event = 2,

        [StringValue("ack")]
        Ack = 3,

        [StringValue("error")]
        Error = 4,

        [StringValue("binaryEvent")]
        BinaryEvent = 5,

        [StringValue("binaryAck")]
        BinaryAck = 6
    }
}
