using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Times the steps of a flow: TraceEndTime logs how long since the TraceStartTime of the same type.
/// </summary>
public static class Analytics
{
    public enum TraceTypes
    {
        LOGIN,
        LOGIN_HSP,
        LOGIN_GAME,
        LOGIN_FB,
        PRODUCT_HSP,
        PRODUCT_STORE
    }

    private static readonly Dictionary<TraceTypes, DateTime> _startTimes = new Dictionary<TraceTypes, DateTime>();

    public static void TraceStartTime(TraceTypes type, string detail = "")
    {
        _startTimes[type] = DateTime.Now;
    }

    /// <summary>
    /// An end with no start logs nothing.
    /// </summary>
    public static void TraceEndTime(TraceTypes type, string detail = "")
    {
        DateTime startTime;
        if (!_startTimes.TryGetValue(type, out startTime))
        {
            return;
        }
        _startTimes.Remove(type);
        Debug.Log(string.Format("[Analytics] {0}{1} took {2:0} ms", type, string.IsNullOrEmpty(detail) ? "" : " " + detail, (DateTime.Now - startTime).TotalMilliseconds));
    }
}
