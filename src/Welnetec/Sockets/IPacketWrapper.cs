namespace Welnetec.Sockets
{
    /// <summary>
    /// A received packet, whatever carried it.
    /// </summary>
    public interface IPacketWrapper
    {
        EnginePacketType EnginePacketType { get; }

        SocketPacketType SocketPacketType { get; }

        string Namespace { get; }

        string Payload { get; }

        string EventName { get; }
    }
}
