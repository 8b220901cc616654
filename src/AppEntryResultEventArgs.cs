/*
 * Turns the first socket argument, a dictionary that holds a list under "events", into an
 * EventArgs carrying one AppEntryEvent per list entry. CreateEvent returns null when no arguments
 * arrive, and an empty Events list when the argument isn't a dictionary or lacks that key.
 */
using System;
using System.Collections.Generic;

public class AppEntryResultEventArgs : EventArgs
{
    public const string EVENTS = "events";

    public readonly List<AppEntryEvent> Events;


    public AppEntryResultEventArgs(List<object> events)
    {
        // Events is never null, even when the list is null.
        Events = new List<AppEntryEvent>();
        if (events != null)
        {
            for (int i = 0; i < events.Count; i++)
            {
                // An entry that is not a dictionary reaches the AppEntryEvent constructor as null.
                Events.Add(new AppEntryEvent(events[i] as Dictionary<string, object>));
            }
        }
    }

    public static EventArgs CreateEvent(string eventName, string jsonPayload, params Object[] args)
    {
        if (args != null && args.Length > 0)
        {
            Dictionary<string, object> payload = args[0] as Dictionary<string, object>;
            List<object> events = null;
            if ( payload != null && payload.ContainsKey(EVENTS))
            {
                events = payload[EVENTS] as List<object>;
                return new AppEntryResultEventArgs(events);
            }
            return new AppEntryResultEventArgs(null);
        }
        else
        {
            return null;
        }
    }
}
