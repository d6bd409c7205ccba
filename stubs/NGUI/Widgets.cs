// Stand-in for NGUI (an outside GUI library): a small working replacement with the members the
// scripts call. A click is the OnClick message sent to the widget's GameObject.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(d => d._callback == callback))
            list.Add(new EventDelegate(callback));
    }

    public static void Remove(List<EventDelegate> list, Callback callback)
    {
        list.RemoveAll(d => d._callback == callback);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d._callback();
    }
}

/// <summary>Time that runs while the game is paused.</summary>
public static class RealTime
{
    public static float deltaTime { get { return Time.deltaTime; } }
}
