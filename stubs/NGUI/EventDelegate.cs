// Stand-in for NGUI: EventDelegate, a callback held in a widget's event list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback();
    }

    /// <summary>
    /// A null list throws here; NGUI's Execute skips it.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray())
        {
            d.Execute();
        }
    }
}
