using System;

/// <summary>
/// Reperents the event where the server notifies the client of what version it is.
/// </summary>
public class CheckVersionEventArgs : EventArgs
{
    public readonly string Version;

    protected CheckVersionEventArgs( string version )
    {
        Version = version;
    }

    public static EventArgs CreateEvent(string eventName, string jsonPayload, params Object[] args)
    {
        if (args != null && args.Length > 0)
        {
            // A non-string first argument gives a null Version.
            string version = args[0] as string;
            return new CheckVersionEventArgs(version);
        }
        else
        {
            return null;
        }
    }
}
