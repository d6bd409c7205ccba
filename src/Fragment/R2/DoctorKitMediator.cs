/*
 * Creates the doctor kit's view from the DoctorKit prefab, falling back to the base view. It
 * registers the view as a ToolTarget for this mediator and places it at the parent's origin in
 * local space.
 */
namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// Mediator for DoctorKit.
    /// </summary>
    public class DoctorKitMediator : ToolMediator
    {
        private const string PrefabName = "DoctorKit";

        /// <summary>
        /// Shared by every DoctorKitMediator. A successful load happens once, while a failed load
        /// leaves the field null, so each later call tries again.
        /// </summary>
        private static Object Prefab = null;

        public DoctorKitMediator(DoctorKit model)
            : base(model)
        {
        }

        public override GameObject CreateView()
        {
            if (Prefab == null)
            {
                Prefab = Resources.Load("Prefabs/Tools/" + PrefabName);
            }

            if (Prefab != null)
            {
                // A loaded asset that is not a GameObject becomes null through the as cast.
                return Object.Instantiate(Prefab) as GameObject;
            }
            else
            {
                return base.CreateView();
            }
        }

        public override bool CreateToolView(Transform parent)
        {
            var view = this.CreateView<DoctorKitView>();
            this.CurrentView = view;
            if (CurrentView == null)
                return false;

            // Runs only once the view is known to exist, so the ToolTarget always has an object to
            // live on.
            view.InitTarget(this);

            CurrentView.SetTransform(parent, Vector3.zero, Quaternion.identity, Space.Self);

            return true;
        }

    }
}
