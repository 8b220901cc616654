/// <summary>
/// Spin responses: one holds a structured result, the other a string result plus an integer
/// special-offer flag.
/// </summary>
[System.Serializable]
public class NET_Spin_S2C : ResponsePacket
{
    public NET_SpinResult spinResult;
}

[System.Serializable]
public class NET_Spin25_S2C : ResponsePacket
{
    public string spinResult;
    public int isTriggeredSpecialOffer;
}
