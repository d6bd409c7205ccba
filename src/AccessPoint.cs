using UnityEngine;

/// <summary>
/// A way in, such as a doorway: open unless it is locked.
/// </summary>
public class AccessPoint : MonoBehaviour
{
    public bool IsLocked;

    public bool IsOpen()
    {
        return !IsLocked;
    }

    public void Unlock()
    {
        IsLocked = false;
    }
}
