using System;

/// <summary>
/// A maintenance the server announces on any reply; the times are date strings.
/// </summary>
[Serializable]
public class NET_COMMON_MaintenanceNotify
{
    public bool isMaintenanceSoon;
    public string beginTime;
    public string endTime;
}
