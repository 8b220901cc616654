/// <summary>
/// Serializable VIP slot-info and spin responses; neither declares its own fields.
/// </summary>
[System.Serializable]
public class NET_GetVipSlotInfo_S2C : NET_GetSlotInfo_S2C
{
    
}

[System.Serializable]
public class NET_VipSpin_S2C: ResponsePacket
{
    
}
