using System;

/// <summary>
/// What the player is busy with right now, as flags.
/// </summary>
public class ActiveState
{
    [Flags]
    public enum ACTIVE_STATES
    {
        NONE = 0,
        APP_ENTRY_EVENTS_ACTIVE = 1
    }

    private ACTIVE_STATES _flags;

    public void SetFlag(ACTIVE_STATES state, bool on)
    {
        _flags = on ? _flags | state : _flags & ~state;
    }

    public bool HasFlag(ACTIVE_STATES state)
    {
        return (_flags & state) == state;
    }

    public void Reset()
    {
        _flags = ACTIVE_STATES.NONE;
    }
}
