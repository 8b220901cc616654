namespace Welnetec.Sockets
{
    /// <summary>
    /// The socket of one namespace: handlers by packet type or event name, emits, disconnects.
    /// </summary>
    public interface ISocketWrapper
    {
        string Namespace { get; }

        bool IsOpen { get; }

        object Socket { get; }

        void On(SocketPacketType type, SocketCallback callback);

        void On(string eventName, SocketCallback callback);

        void Off();

        void Emit(string emitEvent, object[] args = null);

        void Disconnect();
    }
}
