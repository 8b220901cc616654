using System.Collections.Generic;

/// <summary>
/// One event the server lists when the player enters the app; null data gives an empty one.
/// </summary>
public class AppEntryEvent
{
    public AppEntryEvent(Dictionary<string, object> data)
    {
        Data = data ?? new Dictionary<string, object>();
    }

    public Dictionary<string, object> Data
    {
        get;
        private set;
    }
}
