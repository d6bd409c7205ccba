using Fragment;
using UnityEngine;

/// <summary>
/// The view of a unit in a state's scene.
/// </summary>
public class UnitView : InWorldObjectView
{
    /// <summary>
    /// Puts the view under the parent, at the position and rotation given in the parent's space
    /// (Self) or the world's.
    /// </summary>
    public void SetTransform(Transform parent, Vector3 position, Quaternion rotation, Space space = Space.Self)
    {
        transform.parent = parent;
        if (space == Space.Self)
        {
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
