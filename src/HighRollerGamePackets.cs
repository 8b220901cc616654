/// <summary>
/// Serializable high-roller slot-info and spin responses; neither declares its own fields.
/// </summary>
[System.Serializable]
public class NET_GetHighRollerSlotInfo_S2C : NET_GetSlotInfo_S2C
{
    
}

[System.Serializable]
public class NET_HighRollerSpin_S2C: ResponsePacket
{
    
}
