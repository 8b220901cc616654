/*
 * Builds the event data for a bonus collection result from the first socket argument.
 * PayloadManager parses the user object, and the bonus type is read from the "type" key. The type
 * stays BonusType.Unknown when the payload is null or has no "type" key. CreateEvent returns null
 * when no arguments are given; otherwise it passes the argument on even if it is not a dictionary.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents the CollectBonusResult event
/// </summary>
public class CollectBonusResultEventArgs : EventArgs
{
    private const string BONUS_ALREADY_COLLECTED = "bonus already collected";
    public readonly PayloadUserObject UserObject;
    public readonly BonusType CollectBonusType;

    public CollectBonusResultEventArgs( Dictionary<string,object> payload )
    {
        UserObject = PayloadManager.Instance.ParseUserPayload(payload);
        CollectBonusType = BonusType.Unknown;
        if ( payload != null && payload.ContainsKey("type"))
        {
            string typeString = payload["type"] as string;
			CollectBonusType = typeString.ParseEnumByStringValueAttribute<BonusType>(true);
        }
    }

    public static EventArgs CreateEvent(string eventName, string jsonPayload, params Object[] args)
    {
        if (args != null && args.Length > 0)
        {
            Dictionary<string, object> payload = args[0] as Dictionary<string, object>;
            return new CollectBonusResultEventArgs(payload);
        }
        else
        {
            return null;
        }
    }
}
