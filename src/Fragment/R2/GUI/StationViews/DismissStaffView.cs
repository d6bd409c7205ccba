/*
 * Confirmation dialog for dismissing a staff member. A DismissStaffMessage from the event
 * aggregator stores the member and switches the GUI to ConfirmStaffRemove, which makes the base
 * class show the panel. Confirming dismisses that member through AppManager.Game and returns to
 * the station overview.
 */
using Fragment.Pathfinding.Station.Messages;

namespace Fragment.R2.GUI.StationViews
{
    public class DismissStaffView : RemoveUnitView
    {
        public Staff Staff { get; set; }

        private ISubscription<DismissStaffMessage> _dismissStaffSub;

        protected override void Awake()
        {
            base.Awake();
            _dismissStaffSub = AppManager.EventAggregator.Subscribe<DismissStaffMessage>(HandleDismissStaffMessage);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            AppManager.EventAggregator.UnSubscribe(_dismissStaffSub);
            _dismissStaffSub = null;
        }

        public override GUIState.Type ActivateState
        {
            get { return GUIState.Type.ConfirmStaffRemove; }
        }

        public override void HandleConfirmButtonOnClick()
        {
            // With no member set, confirming does nothing and the dialog stays open.
            if(Staff != null)
            {
                AppManager.Game.DismissStaff(Staff);
                MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(DeactivateState);
            }
        }

        private void HandleDismissStaffMessage(DismissStaffMessage message)
        {
            Staff = message.Staff;
            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(ActivateState);
        }
    }
}
