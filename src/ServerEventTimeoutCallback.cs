/*
 * Callback taking an event name, a timeout, parameters and a one-at-a-time flag.
 */
using System.Collections.Generic;

public delegate void ServerEventTimeoutCallback(string EventName, float timeOut, Dictionary<string, object> parameters, bool emitOneAtATime);
