namespace Welnetec.Sockets
{
    /// <summary>
    /// A socket's handler: the socket, the packet and the packet's decoded arguments.
    /// </summary>
    public delegate void SocketCallback(ISocketWrapper socket, IPacketWrapper packet, object[] args);
}
