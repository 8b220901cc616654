namespace Welnetec.Sockets
{
    /// <summary>
    /// One Socket.IO connection and its sockets, one a namespace, whatever carries them.
    /// </summary>
    public interface ISocketManagerWrapper
    {
        bool TimedOut { get; }

        ISocketWrapper RootSocket { get; }

        ISocketWrapper GetSocket(string nsp);

        void Close();

        void RemoveSocket(string namespaceEndpointName);
    }
}
