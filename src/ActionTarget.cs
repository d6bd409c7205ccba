using UnityEngine;

/// <summary>
/// Something in a mission that a unit acts on.
/// </summary>
public abstract class ActionTarget : MonoBehaviour
{
    public Vector3 Position
    {
        get { return transform.position; }
    }
}
