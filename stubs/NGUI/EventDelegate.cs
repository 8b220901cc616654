// Stand-in for NGUI (Tasharen): EventDelegate, a callback in a UI event's list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public bool Execute()
    {
        if (_callback == null)
        {
            return false;
        }
        _callback();
        return true;
    }

    // Runs every delegate of the list in order; a callback may change the list meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }
}
