using System.Collections.Generic;

/// <summary>
/// Reads the shared parts of the server's socket payloads.
/// </summary>
public class PayloadManager
{
    public const string USER = "u";

    private static PayloadManager _instance;

    public static PayloadManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PayloadManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The player object under the payload's "u" key; null when the payload holds none.
    /// </summary>
    public PayloadUserObject ParseUserPayload(Dictionary<string, object> payload)
    {
        object user;
        if (payload == null || !payload.TryGetValue(USER, out user) || !(user is Dictionary<string, object>))
        {
            return null;
        }
        return new PayloadUserObject((Dictionary<string, object>)user);
    }
}
