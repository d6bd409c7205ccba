namespace Fragment.R2
{
    using System;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Joins a tool in a mission to its view. A change of the tool's state raises StatusChanged.
    /// </summary>
    public abstract class ToolMediator : IMediator
    {
        protected ToolMediator(ToolModel model)
        {
            Model = model;
        }

        public event Action<ToolMediator> StatusChanged;

        public ToolModel Model { get; private set; }

        public ToolView CurrentView { get; protected set; }

        /// <summary>
        /// The storage the tool was taken from, to be returned to; null for a tool of its own.
        /// </summary>
        public StorageMediator ToolStorage { get; set; }

        /// <summary>
        /// A new object named after the tool; mediators with a prefab make it from that.
        /// </summary>
        public virtual GameObject CreateView()
        {
            return new GameObject(Model.GetType().Name);
        }

        /// <summary>
        /// The view component of the given type on a new view object, added when the object has
        /// none; null when no object was made.
        /// </summary>
        public T CreateView<T>() where T : ToolView
        {
            GameObject view = CreateView();
            return view != null ? view.GetOrAddComponent<T>() : null;
        }

        /// <summary>
        /// Places a plain view at the parent's origin, in local space.
        /// </summary>
        public virtual bool CreateToolView(Transform parent)
        {
            CurrentView = CreateView<ToolView>();
            if (CurrentView == null)
                return false;

            CurrentView.SetTransform(parent, Vector3.zero, Quaternion.identity, Space.Self);

            return true;
        }

        /// <summary>
        /// A tool can be used unless a subclass has a rule against it.
        /// </summary>
        public virtual bool CanBeUsed()
        {
            return true;
        }

        /// <summary>
        /// What the staff member takes when picking this up: the tool itself.
        /// </summary>
        public virtual ToolMediator PickUpTool(StaffMediator staff)
        {
            return this;
        }

        protected void SendStatusChangedEvent()
        {
            if (StatusChanged != null)
            {
                StatusChanged(this);
            }
        }

        #region IMediator

        public Vector3 Position
        {
            get { return CurrentView != null ? CurrentView.transform.position : Vector3.zero; }
        }

        public void ShowView()
        {
            if (CurrentView != null)
            {
                CurrentView.gameObject.SetActive(true);
            }
        }

        public void DestroyView()
        {
            if (CurrentView != null)
            {
                Object.Destroy(CurrentView.gameObject);
                CurrentView = null;
            }
        }

        public void Discard()
        {
            StatusChanged = null;
        }

        #endregion
    }
}
