using System;
using System.Collections.Generic;

/// <summary>
/// Base of every reply: its result code and what the server announces on the side.
/// </summary>
[Serializable]
public class ResponsePacket
{
    public int resultCode;
    public NET_COMMON_MaintenanceNotify maintenanceNotify;
    public List<NET_COMMON_DailyQuest> dailyQuestNotify;
}
