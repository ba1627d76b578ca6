// Stand-in for NGUI: EventDelegate, a callback kept in a list that a widget runs on its event.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    public void Execute()
    {
        if (_callback != null)
            _callback();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        foreach (EventDelegate d in list)
        {
            if (d._callback == callback)
                return d;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i]._callback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate d in list.ToArray())
            d.Execute();
    }
}
