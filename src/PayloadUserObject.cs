using System.Collections.Generic;

/// <summary>
/// The player as a socket payload carries it under "u" (the fields of NET_COMMON_PlayerData).
/// </summary>
public class PayloadUserObject : JsonBackedClass
{
    public PayloadUserObject(Dictionary<string, object> user) : base(user) { }

    [JsonName("userId")]
    public long UserId { get; private set; }

    [JsonName("userName")]
    public string UserName { get; private set; }

    [JsonName("profileImageUrl")]
    public string ProfileImageUrl { get; private set; }

    [JsonName("coin")]
    public long Coin { get; private set; }
}
