/*
 * The lobby request gives only its endpoint name, and the reply carries the player's data.
 */
using System;

[Serializable]
public class NET_GetLobbyInfo_C2S : IPacket
{
    public override string URL { get { return "getLobbyInfo"; } }
}

[Serializable]
public class NET_GetLobbyInfo_S2C : ResponsePacket
{
    public NET_COMMON_PlayerData userData = new NET_COMMON_PlayerData();
}
