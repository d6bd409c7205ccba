// Stand-in for the Unity engine (4.x API), not the engine itself: Transform, the hierarchy with
// local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Keeps the world position, rotation and scale, as Unity 4 does.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;
                if (_parent != null)
                    _parent._children.Remove(this);
                _parent = value;
                if (value != null)
                    value._children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                if (wasActive != gameObject.activeInHierarchy)
                    Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return _children.Count; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>
        /// The right and up properties here can only be read, while Unity also lets them be set,
        /// which turns the transform so that that axis points along the given vector.
        /// </summary>
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point) { return localToWorldMatrix.MultiplyPoint3x4(point); }
        public Vector3 InverseTransformPoint(Vector3 point) { return worldToLocalMatrix.MultiplyPoint3x4(point); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Quaternion delta = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
                localRotation = localRotation * delta;
            else
                rotation = delta * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>A name, or a path of names separated by '/'.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current._children.Find(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public void DetachChildren()
        {
            foreach (Transform child in _children.ToArray())
                child.parent = null;
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        internal void RemoveFromParent()
        {
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = null;
        }
    }
}
