using System;

/// <summary>
/// Base of every request. A class with fields, not an interface, because JsonUtility writes only
/// fields: NetworkController stamps userId, appVer and marketType before it sends the packet to URL.
/// </summary>
[Serializable]
public abstract class IPacket
{
    public long userId;
    public int appVer;
    public int marketType;

    public abstract string URL { get; }
}
