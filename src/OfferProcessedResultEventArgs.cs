using System;
using System.Collections.Generic;

/// <summary>
/// Represents an event where the server notifies the client that a ad offer or promotion
/// has been processed.
/// </summary>
public class OfferProcessedResultEventArgs : EventArgs
{
    public readonly PayloadUserObject PlayerObject;

    protected OfferProcessedResultEventArgs( Dictionary<string,object> playerObject )
    {
        PlayerObject = PayloadManager.Instance.ParseUserPayload(playerObject);
    }

    public static EventArgs CreateEvent(string eventName, string jsonPayload, params Object[] args)
    {
        if (args != null && args.Length > 0)
        {
            Dictionary<string, object> payload = args[0] as Dictionary<string, object>;
            // Only a payload holding a "u" key is parsed as a player; anything else yields no
            // event.
            if (payload != null && payload.ContainsKey(PayloadManager.USER))
            {
                return new OfferProcessedResultEventArgs(payload);
            }
        }
        return null;
    }
}
