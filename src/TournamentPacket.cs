/*
 * Holds the tournament server responses: lobby listing, slot info and spin (both extending the
 * base packets with the current tournament instance), final result, instance and history lookups,
 * and result confirmation. Two unrelated packets for exception reports and video-reward coins sit
 * alongside them.
 */
using System.Collections.Generic;

#region LOBBY INFO
[System.Serializable]
public class NET_GetTournamentLobbyInfo_S2C : ResponsePacket
{
    public List<NET_TournamentMachine> machines;
    public NET_COMMON_PlayerData userData;
    public NET_LobbyInfo_ShopButton shopButton;
}
#endregion

#region SLOT INFO
[System.Serializable]
public class NET_GetTournamentSlotInfo_S2C : NET_GetSlotInfo_S2C
{
    /// <summary>
    /// Starts as null, so check it before reading instance data on a slot-info response.
    /// </summary>
    public NET_TournamentInstance instanceInfo = null;
}
#endregion

#region SLOT SPIN
[System.Serializable]
public class NET_TournamentSpin_S2C : NET_Spin_S2C
{
    /// <summary>
    /// Adds the tournament instance on top of the spin result inherited from NET_Spin_S2C.
    /// </summary>
    public NET_TournamentInstance instanceInfo = null;
}
#endregion

#region TOURNAMENT RESULT
[System.Serializable]
public class NET_GetTournamentResult_S2C : ResponsePacket
{
    public long instanceId;
    public int mode;
    public string machineId;
    public int rank;
    public string rankImage;
    public int maxPlayerCount;
    public long prize;
}
#endregion

#region TOURNAMENT INSTANCE
[System.Serializable]
public class NET_GetTournamentInstance_S2C : ResponsePacket
{
    public NET_TournamentInstance instanceInfo;
}
#endregion

#region TOURNAMENT HISTORY
[System.Serializable]
public class NET_GetTournamentHistory_S2C : ResponsePacket
{
    /// <summary>
    /// Starts as null, so an unset history list must be handled separately from an empty one.
    /// </summary>
    public List<NET_TournamentHistory> tournamentHistories = null;
}
#endregion

#region CONFIRM TOURNAMENT RESULT
[System.Serializable]
public class NET_ConfirmTournamentResult_S2C : ResponsePacket
{
    public long instanceId;
    public long prize;
    public long resultCoin;
}
#endregion

#region EXCEPTION REPORT
[System.Serializable]
public class NET_ExceptionReport_S2C
{
    public int code;
    public string message;
}
#endregion

#region FREE_COIN VIDEO REWARD
[System.Serializable]
public class NET_FreeCoinVideoReward_S2C : ResponsePacket
{
    public long increasedCoin;
    public long rewardCoolTime;
}
#endregion
