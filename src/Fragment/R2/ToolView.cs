namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// A tool's view in a mission.
    /// </summary>
    public class ToolView : InWorldObjectView
    {
        /// <summary>
        /// Puts the view under the parent, at the position and rotation taken in the given space.
        /// </summary>
        public void SetTransform(Transform parent, Vector3 position, Quaternion rotation, Space relativeTo = Space.Self)
        {
            transform.parent = parent;

            if (relativeTo == Space.Self)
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
}
