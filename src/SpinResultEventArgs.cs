/*
 * Wraps a spin-result dictionary from the first socket argument without parsing it further.
 * CreateEvent returns null when there are no arguments or when the payload has an "err" key, so an
 * error reply yields no event args.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a SpinResult event
/// </summary>
public class SpinResultEventArgs : EventArgs
{
    public readonly Dictionary<string, object> SpinResultPayload;

    public SpinResultEventArgs(Dictionary<string, object> payload)
    {
        SpinResultPayload = payload;
    }

    public static EventArgs CreateEvent(string eventName, string jsonPayload, params Object[] args)
    {
        if (args != null && args.Length > 0)
        {
            Dictionary<string, object> payload = args[0] as Dictionary<string, object>;
            if (payload.ContainsKey("err"))
            {
                return null;
            }
            return new SpinResultEventArgs(payload);
        }
        else
        {
            return null;
        }
    }
}
