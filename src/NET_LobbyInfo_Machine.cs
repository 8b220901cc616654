using System;

/// <summary>
/// A machine of the lobby list. A machine for sale names its price; an unlocked one costs nothing.
/// </summary>
[Serializable]
public class NET_LobbyInfo_Machine
{
    public string machineId;
    public NET_COMMON_SalePrice salePrice;

    public virtual MachineTypes Type
    {
        get { return MachineTypes.Normal; }
    }
}

[Serializable]
public class NET_COMMON_SalePrice
{
    public int currencyType;
    public long coin;
    public string productId;
}
