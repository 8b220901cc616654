using System;

/// <summary>
/// Usage logs; the server only records them, and offline they go nowhere.
/// </summary>
[Serializable]
public class NET_Log_Button_C2S : IPacket
{
    public override string URL { get { return "logButton"; } }
}

[Serializable]
public class NET_Log_Popup_C2S : IPacket
{
    public override string URL { get { return "logPopup"; } }
}
