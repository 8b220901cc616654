/// <summary>
/// A Socket.IO namespace of the game server, by its path (e.g. "slots/lobby/standard").
/// </summary>
public class SocketNamespace
{
    public SocketNamespace(string nsp)
    {
        Path = nsp;
    }

    public string Path
    {
        get;
        private set;
    }

    public override string ToString()
    {
        return Path;
    }
}
