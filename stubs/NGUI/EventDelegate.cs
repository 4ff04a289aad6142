// Stand-in for the NGUI interface library: EventDelegate, the callback lists that buttons, toggles, sliders and tweens run.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    // A one-shot delegate leaves its list once it has run.
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    // Runs every delegate of the list. A handler may change the list while it runs (Set on the same
    // button is common), so the walk goes by index and stops at a list that has changed under it.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del == null) continue;
            del.Execute();
            if (i >= list.Count || list[i] != del) break;
            if (del.oneShot) list.RemoveAt(i--);
        }
    }

    // Set replaces whatever the list held; Add appends, once per callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        Set(list, del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.mCallback == callback) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].mCallback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
