using Fragment.Pathfinding;
using UnityEngine;

namespace Fragment
{
    /// <summary>
    /// A view in the mission's world. Its movement is that of the mover on its GameObject; without
    /// one it stands still.
    /// </summary>
    public class InWorldObjectView : MonoBehaviour
    {
        public bool IsMoving
        {
            get
            {
                var mover = GetComponent<AstarUnitMover>();
                return mover != null && mover.IsMoving;
            }
        }

        /// <summary>
        /// The top speed of its mover.
        /// </summary>
        public float Speed
        {
            get
            {
                var mover = GetComponent<AstarUnitMover>();
                return mover != null ? mover.Speed : 0f;
            }
        }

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
}
