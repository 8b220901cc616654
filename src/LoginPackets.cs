using System;
using System.Collections.Generic;

/// <summary>
/// Login: sno and accessToken are the platform's member number and ticket; loginType is the int of a
/// PELDERIX.AuthTypes, loginId the Facebook id of a Facebook login.
/// </summary>
[Serializable]
public class NET_Login_C2S : IPacket
{
    public long sno;
    public string deviceId;
    public int loginType;
    public string loginId;
    public string accessToken;
    public int os;
    public string country;
    public int timeZone;
    public int w;
    public int h;
    public string deviceModel;
    public string osVer;

    public override string URL { get { return "login"; } }
}

/// <summary>
/// serverTime is in milliseconds since 1970-01-01 UTC; authKey is the session key of later requests; machines is
/// the first lobby data.
/// </summary>
[Serializable]
public class NET_Login_S2C : ResponsePacket
{
    public long serverTime;
    public NET_COMMON_ContentsState contentsState;
    public NET_COMMON_PlayerData userData;
    public bool isNewUser;
    public string authKey;
    public List<NET_LobbyInfo_Machine> machines;
}

/// <summary>
/// Contents the server has switched on or off for this player; the client only keeps it.
/// </summary>
[Serializable]
public class NET_COMMON_ContentsState
{
}

[Serializable]
public class NET_Logout_C2S : IPacket
{
    public override string URL { get { return "logout"; } }
}

/// <summary>
/// Switches the player of the member sno to the linked account loginId; isUsingPelderix2 is 1 for a new link.
/// </summary>
[Serializable]
public class NET_SwitchAccount_C2S : IPacket
{
    public long sno;
    public string loginId;
    public string accessToken;
    public int isUsingPelderix2;

    public override string URL { get { return "switchAccount"; } }
}

[Serializable]
public class NET_SwitchAccount_S2C : ResponsePacket
{
    public NET_COMMON_PlayerData userData;
}
