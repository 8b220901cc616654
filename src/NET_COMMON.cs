/*
 * Server data shapes shared by several packets. Only the player record has fields; the other
 * classes declare none.
 */
using System;

/// <summary>
/// The player as the server sends it.
/// </summary>
[Serializable]
public class NET_COMMON_PlayerData
{
    public long userId;
    public string userName;
    public string profileImageUrl;
    public long coin;
}

[Serializable]
public class NET_COMMON_DailyQuest
{
}

[Serializable]
public class NET_COMMON_Jackpot
{
}

[Serializable]
public class NET_COMMON_JackpotWinner
{
}

[Serializable]
public class NET_COMMON_ProfileImage
{
}

[Serializable]
public class NET_COMMON_UserData
{
}
