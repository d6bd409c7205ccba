/*
 * Builds a ConnectingHoseView and hands it a parent; CreateToolView returns true on every call.
 */
namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// Mediator for ConnectingHose.
    /// </summary>
    public class ConnectingHoseMediator : ToolMediator
    {
        public ConnectingHoseMediator(ConnectingHose model)
            : base(model)
        {
        }

        public override bool CreateToolView(Transform parent)
        {
            CurrentView = this.CreateView<ConnectingHoseView>();
            // Unlike the axe and medical mediators, this places the view in world space using a
            // default-constructed position and rotation.
            CurrentView.SetTransform(parent, new Vector3(), new Quaternion(), Space.World);

            return true;
        }
    }
}
