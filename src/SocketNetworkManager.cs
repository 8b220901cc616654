/// <summary>
/// The scene's Socket.IO side.
/// </summary>
public class SocketNetworkManager
{
}
