// Stand-in for NGUI (an outside GUI library): a small working replacement with the members the
// scripts call. A click is the OnClick message sent to the widget's GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public int width = 100;
    public int maxLineCount;
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public Color color = Color.white;
}

public class UIPanel : MonoBehaviour
{
}

/// <summary>A slider from 0 to 1; setting the value calls onChange.</summary>
public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float _value;

    public float value
    {
        get { return _value; }
        set
        {
            _value = Mathf.Clamp01(value);
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>Lays its children out in a column, in the order its sorting gives.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting
    {
        None,
        Custom
    }

    public Sorting sorting = Sorting.None;
    public Comparison<Transform> onCustomSort;
    public float cellHeight = 200f;

    public void Reposition()
    {
        List<Transform> children = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        if (sorting == Sorting.Custom && onCustomSort != null)
            children.Sort(onCustomSort);
        for (int i = 0; i < children.Count; i++)
            children[i].localPosition = new Vector3(0, -i * cellHeight, 0);
    }
}

public static class UICamera
{
    /// <summary>The object under the pointer; none here unless the host sets one.</summary>
    public static GameObject hoveredObject;
}

public static class NGUITools
{
    /// <summary>A copy of the prefab as a child of the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = (GameObject)UnityEngine.Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        child.layer = parent.layer;
        return child;
    }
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
