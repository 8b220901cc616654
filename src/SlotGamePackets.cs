using System;

[Serializable]
public class NET_GetSlotInfo_C2S : IPacket
{
    public override string URL { get { return "getSlotInfo"; } }
}

/// <summary>
/// A spin at the player's current bet; the reply is a NET_Spin_S2C.
/// </summary>
[Serializable]
public class NET_Spin_C2S : IPacket
{
    public int betIndex = GlobalData.player.currentBetIndex;
    public long betCoin = GlobalData.player.currentBetCoin;

    public override string URL { get { return "spin"; } }
}
