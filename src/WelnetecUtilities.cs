using System;
using UnityEngine;

public static class WelnetecUtilities
{
    private const string DEVICE_ID_KEY = "welnetec.device-id";

    /// <summary>
    /// Made once per install and kept in PlayerPrefs.
    /// </summary>
    public static string DeviceId
    {
        get
        {
            if (!PlayerPrefs.HasKey(DEVICE_ID_KEY))
            {
                PlayerPrefs.SetString(DEVICE_ID_KEY, Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString(DEVICE_ID_KEY);
        }
    }
}
