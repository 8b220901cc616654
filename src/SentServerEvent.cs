/*
 * Records one emitted server event with its parameters, timeout callback and one-at-a-time flag.
 * It stamps the moment of sending from Time.realtimeSinceStartup, which is unaffected by
 * Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents an event that was sent to the server and may time out.
/// </summary>
public class SentServerEvent
{
    protected float _sentTime;

    public SentServerEvent(string eventName, float timeOut, ServerEventTimeoutCallback callback, Dictionary<string, object> parameters, bool emitOneAtATime)
    {
        EventName = eventName;
        TimeOut = timeOut;
        Parameters = parameters;
        Callback = callback;
        EmitOneAtATime = emitOneAtATime;
        _sentTime = Time.realtimeSinceStartup;
    }

    public string EventName
    {
        get;
        protected set;
    }

    public float TimeOut
    {
        get;
        protected set;
    }

    public bool EmitOneAtATime
    {
        get;
        protected set;
    }

    public Dictionary<string, object> Parameters
    {
        get;
        protected set;
    }

    public ServerEventTimeoutCallback Callback
    {
        get;
        protected set;
    }

    public bool IsTimedOut()
    {
        // Strictly greater: an event sent at 10.0 with a TimeOut of 5 counts as timed out only
        // after 15.0, not at 15.0.
        return Time.realtimeSinceStartup - _sentTime > TimeOut;
    }
}
