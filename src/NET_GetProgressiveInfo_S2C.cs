/*
 * Server response carrying the list of progressive jackpot winners.
 */
using System.Collections.Generic;

[System.Serializable]
public class NET_GetProgressiveInfo_S2C : ResponsePacket
{
    public List<NET_COMMON_JackpotWinner> jackpotWin;
}
