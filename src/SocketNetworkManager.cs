/// <summary>
/// The scene's Socket.IO side; the first commit names it only as a field's type.
/// </summary>
public class SocketNetworkManager
{
}
