using UnityEngine;

/// <summary>
/// The log of what the units do in a mission.
/// </summary>
public static class ActionLog
{
    public enum Type
    {
        Message
    }

    public static void ShowAction(string text, Type type)
    {
        Debug.Log(type + ": " + text);
    }
}
