// Stand-in for Android's runtime-permission dialog (plain, in memory): the player allows every permission except
// those the host or a test puts in Refused; the answer comes on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPermissions
{
    public static readonly HashSet<string> Refused = new HashSet<string>();

    public static void Request(string permission, Action<bool> callback)
    {
        bool granted = !Refused.Contains(permission);
        Debug.Log(string.Format("[Android] permission {0}: the player {1}", permission, granted ? "allows" : "refuses"));
        Host.Post(() => callback(granted));
    }

    public static void Reset()
    {
        Refused.Clear();
    }
}
