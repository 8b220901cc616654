namespace Welnetec.Sockets
{
    /// <summary>
    /// Engine.IO packet types with Engine.IO's numbers (cast from BestHTTP's TransportEventTypes).
    /// </summary>
    public enum EnginePacketType
    {
        Unknown = -1,

        [StringValue("open")]
        Open = 0,

        [StringValue("close")]
        Close = 1,

        [StringValue("ping")]
        Ping = 2,

        [StringValue("pong")]
        Pong = 3,

        [StringValue("message")]
        Message = 4,

        [StringValue("upgrade")]
        Upgrade = 5,

        [StringValue("noop")]
        Noop = 6
    }
}
