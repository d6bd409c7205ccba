using Fragment.R2.DispatchSystem.Messages;
using UnityEngine;

namespace Fragment.R2.DispatchSystem
{
    /// <summary>
    /// A vehicle on the map: sends it to a dispatch and back to its station. A status change is
    /// published as VehicleStatusChangedMessage.
    /// </summary>
    public class DispatchVehicleMediator : IMediator
    {
        private readonly Vehicle _vehicle;

        public DispatchVehicleMediator(Vehicle vehicle)
        {
            _vehicle = vehicle;
        }

        public Vehicle VehicleModel
        {
            get { return _vehicle; }
        }

        /// <summary>
        /// The dispatch the vehicle was sent to; null at the station.
        /// </summary>
        public Dispatch TargetDispatch { get; private set; }

        public Unit.Status CurrentStatus
        {
            get { return _vehicle.CurrentStatus; }
            set
            {
                _vehicle.CurrentStatus = value;
                AppManager.EventAggregator.Publish(new VehicleStatusChangedMessage(_vehicle));
            }
        }

        public string StatusString
        {
            get { return LocalizationHelper.Get("VEHICLE_STATUS_" + CurrentStatus.ToString().ToUpperInvariant(), LocalizationHelper.Sheet.Map); }
        }

        /// <summary>
        /// Sends the vehicle to the dispatch, taking it from the one it was sent to before.
        /// </summary>
        public void Dispatch(Dispatch dispatch)
        {
            if (TargetDispatch != null)
            {
                ReturnToStation();
            }

            TargetDispatch = dispatch;
            dispatch.Mission.AddAttendingVehicles(_vehicle);
            dispatch.AddVehicle(this);
            CurrentStatus = Unit.Status.EnRouteToMission;
        }

        public void ReturnToStation()
        {
            Dispatch dispatch = TargetDispatch;
            TargetDispatch = null;

            // RemoveVehicle calls back here, with no dispatch left, to set the status.
            if (dispatch == null || !dispatch.RemoveVehicle(this))
            {
                CurrentStatus = Unit.Status.AtStation;
            }
        }

        #region IMediator

        /// <summary>
        /// At the dispatch it was sent to; the map has no place for the stations.
        /// </summary>
        public Vector3 Position
        {
            get { return TargetDispatch != null ? TargetDispatch.MapPosition : Vector3.zero; }
        }

        // The map shows its vehicles in the dispatch lists only: there is no view to show or
        // destroy, and no subscription to let go.
        public void ShowView()
        {
        }

        public void DestroyView()
        {
        }

        public void Discard()
        {
        }

        #endregion
    }
}
