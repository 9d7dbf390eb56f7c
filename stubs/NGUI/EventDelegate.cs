// Stand-in for the NGUI plug-in's EventDelegate: a parameterless callback, run from lists (button clicks, tween ends).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    // Removed from its list once Execute(list) has run it.
    public bool oneShot;

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    // Runs every delegate of the list (those present when it starts) and drops the one-shots it ran.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
        }
    }
}
