using System;

/// <summary>
/// The server's clock: the server time of a reply, taken as half the round trip before the reply arrived.
/// </summary>
public class ServerTimer
{
    private static ServerTimer _instance;

    private TimeSpan _offset;

    public static ServerTimer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerTimer();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The server's time now (UTC).
    /// </summary>
    public DateTime Now
    {
        get { return DateTime.UtcNow + _offset; }
    }

    /// <summary>
    /// serverTime is in milliseconds since 1970-01-01 UTC; requestAt and responseAt are the local send and
    /// receive times.
    /// </summary>
    public void SetTime(long serverTime, DateTime requestAt, DateTime responseAt)
    {
        DateTime serverAtResponse = DateTimeOffset.FromUnixTimeMilliseconds(serverTime).UtcDateTime
            + TimeSpan.FromTicks((responseAt - requestAt).Ticks / 2);
        _offset = serverAtResponse - responseAt.ToUniversalTime();
    }
}
