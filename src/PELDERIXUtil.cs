using System;
using UnityEngine;

/// <summary>
/// Device facts sent with the login.
/// </summary>
public static class PELDERIXUtil
{
    /// <summary>
    /// 1 Android, 2 iOS, 3 WebGL, 0 any other.
    /// </summary>
    public static int GetOSType()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return 1;
            case RuntimePlatform.IPhonePlayer:
                return 2;
            case RuntimePlatform.WebGLPlayer:
                return 3;
            default:
                return 0;
        }
    }

    public static string GetCountryCode()
    {
        return HSPUtilWrapper.CountryCode;
    }

    /// <summary>
    /// Whole hours from UTC of the device's time zone.
    /// </summary>
    public static int GetUtcOffset()
    {
        return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
    }
}
