/*
 * Carries the high-roller lobby response, which is a machine list plus player data, with every
 * machine reporting the HighRoller type.
 */
using System.Collections.Generic;

[System.Serializable]
public class NET_GetHighRollerLobbyInfo_S2C : ResponsePacket
{
    public List<NET_HighRollerLobbyInfo_Machine> machines;
    public NET_COMMON_PlayerData userData;
}

[System.Serializable]
public class NET_HighRollerLobbyInfo_Machine : NET_LobbyInfo_Machine
{
    public override MachineTypes Type => MachineTypes.HighRoller;
}
