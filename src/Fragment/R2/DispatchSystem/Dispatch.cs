/*
 * Represents one dispatch that wraps a Mission built from MissionData at a map position. It tracks
 * the vehicle mediators assigned to it and its acceptance status. Accept and Decline change the
 * status and publish a message through EventAggregator, which must be assigned first. Adding or
 * removing a vehicle raises VehicleAdded or VehicleRemoved. Removing a vehicle also detaches it
 * from the Mission and sends it back to its station. The Vehicle overloads resolve mediators
 * through MediatorMap. Sound keys and localized text are built from the mission's fire and medical
 * requirements.
 */
using Fragment;
using Fragment.R2;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text;

namespace Fragment.R2.DispatchSystem {
	public class Dispatch : IDisposable {
		public enum Status {
			/// <summary>
			/// Default value.
			/// The dispatch has been created, but not yet accepted by the player.
			/// </summary>
			Created,

			/// <summary>
			/// The dispatch has been accepted by the player.
			/// </summary>
			Accepted,

			/// <summary>
			/// The dispatch has been declined by the player.
			/// </summary>
			Declined
		}

		/// <summary>
		/// Empty handlers let AddVehicle and RemoveVehicle call Invoke without a null check.
		/// </summary>
		public event Action<DispatchVehicleMediator> VehicleAdded = a => {};
		public event Action<DispatchVehicleMediator> VehicleRemoved = a => {};

		private readonly int _spawnPointId;

		/// <summary>
		/// This field and _mediatorMap are excluded from saving; both are supplied from outside
		/// through their setters.
		/// </summary>
		[SaveGameSystem.ExcludeFromSave]
		private IEventAggregator _eventAggregator;

		[SaveGameSystem.ExcludeFromSave]
		private IDispatchMediatorMap _mediatorMap;

		private readonly List<DispatchVehicleMediator> _vehicles = new List<DispatchVehicleMediator>();
		/// <summary>
		/// Defaults to infinity, and HasTimeLimit stays false until the ResponseTimeLimit setter
		/// runs.
		/// </summary>
		private float _responseTimeLimit = float.PositiveInfinity;

		public Dispatch(int id, MissionData missionData, Vector3 mapPosition, int spawnPointId) {
			_spawnPointId = spawnPointId;
			Id = id;
			MissionData = missionData;
			MapPosition = mapPosition;
			// HasRoomForVehicle compares against this cap; AddVehicle itself does not check it.
			MaxVehicles = 4;
			CurrentStatus = Status.Created;
			Mission = new Mission(MissionData);
		}

		/// <summary>
		/// Leaves MissionData and Mission null, which is the case the null checks in the sound,
		/// text and ToString methods handle.
		/// </summary>
		private Dispatch() { }

		/// <summary>
		/// EventAggregator is to set by the class that creates the dispatches, so that the dispatches can publish messages.
		/// </summary>
		public IEventAggregator EventAggregator {
			get {
				return _eventAggregator;
			}
			set {
				_eventAggregator = value;
			}
		}

		/// <summary>
		/// DispatchMediatorMap is to be set instantly after creation of a dispatch so that messages are delivered correctly.
		/// </summary>
		public IDispatchMediatorMap MediatorMap {
			get {
				return _mediatorMap;
			}
			set {
				_mediatorMap = value;
			}
		}

		public int SpawnPointId {
			get {
				return _spawnPointId;
			}
		}

		public int MaxVehicles {
			get;
			set;
		}

		public Status CurrentStatus {
			get;
			private set;
		}

		public int Id {
			get;
			private set;
		}

		public MissionData MissionData {
			get;
			private set;
		}

		public bool IsAccepted {
			get {
				return CurrentStatus == Status.Accepted;
			}
		}

		public Mission Mission {
			get;
			private set;
		}

		public Vector3 MapPosition {
			get;
			private set;
		}

		public DispatchVehicleMediator[] Vehicles {
			get {
				return _vehicles.ToArray();
			}
		}

		public bool HasTimeLimit {
			get;
			private set;
		}

		public float ResponseTimeLimit {
			get {
				return _responseTimeLimit;
			}
			set {
				_responseTimeLimit = value;
				// Setting a limit also resets the countdown; setting 120 after 30 has elapsed
				// gives RemainingTime 120 again.
				RemainingTime = value;
				HasTimeLimit = true;
			}
		}

		public float RemainingTime {
			get;
			private set;
		}

		public void Accept() {
			CurrentStatus = Status.Accepted;
			EventAggregator.Publish(new DispatchAcceptedMessage(this));
		}

		public void Decline() {
			CurrentStatus = Status.Declined;
			EventAggregator.Publish(new DispatchDeclinedMessage(this));
		}

		public void Dispose() {
			ClearVehicles();
			Mission.Dispose();
		}

		public void AdjustRemainingTime(float delta) {
			// The delta is added, so -1.5 on 60 gives 58.5; without a limit RemainingTime stays at
			// its default of 0.
			if (HasTimeLimit) {
				RemainingTime += delta;
			}
		}

		public void ClearVehicles() {
			// Iterates over a copy because RemoveVehicle removes from _vehicles, and changing a
			// List during foreach throws.
			var tmpList = new List<DispatchVehicleMediator>(_vehicles);
			foreach (var dispatchVehicleMediator in tmpList) {
				RemoveVehicle(dispatchVehicleMediator);
			}
		}

		public bool HasRoomForVehicle {
			get {
				return _vehicles.Count < MaxVehicles;
			}
		}

		public bool CanBeEntered {
			get {
				// Tutorials can always be entered; other missions need at least one vehicle
				// attending the Mission.
				return Mission.Data.Type == MissionData.MissionType.Tutorial || Mission.GetAttendingVehicles().Length > 0;
			}
		}

		public int VehiclesEnRoute {
			get {
				return _vehicles.Count(vehicle => vehicle.CurrentStatus == Unit.Status.EnRouteToMission);
			}
		}

		public int VehiclesOnSite {
			get {
				return _vehicles.Count(vehicle => vehicle.CurrentStatus == Unit.Status.OnMission);
			}
		}

		public void AddVehicle(DispatchVehicleMediator mediator) {
			// No duplicate or capacity check is made, and the event fires for every call.
			_vehicles.Add(mediator);
			VehicleAdded.Invoke(mediator);
		}

		public void AddVehicle(Vehicle vehicle) {
			AddVehicle(MediatorMap.GetMediator(vehicle));
		}

		public bool RemoveVehicle(DispatchVehicleMediator mediator) {
			// An unassigned mediator returns false with no side effects and no event.
			if (!_vehicles.Remove(mediator)) {
				return false;
			}

			// Only vehicles the Mission still lists as attending are removed from it, before the
			// mediator returns to its station.
			if (Mission != null && Mission.GetAttendingVehicles().Contains(mediator.VehicleModel)) {
				Mission.RemoveAttendingVehicles(mediator.VehicleModel);
			}

			mediator.ReturnToStation();

			VehicleRemoved.Invoke(mediator);

			return true;
		}

		public bool RemoveVehicle(Vehicle vehicle) {
			return RemoveVehicle(MediatorMap.GetMediator(vehicle));
		}

		public bool IsVehicleAttending(Vehicle vehicle) {
			return _vehicles.Contains(MediatorMap.GetMediator(vehicle));
		}

		public IEnumerable<DispatchVehicleMediator> AssignedVehicles {
			get {
				// Returns the live list rather than a copy, unlike Vehicles.
				return _vehicles;
			}
		}

		public string[] GetDispatchSounds() {
			if (MissionData == null || MissionData.Type == MissionData.MissionType.Tutorial) {
				return null;
			}

			var soundList = new List<string>();

			// Fire with medical gives firereported and casualtiesreported; medical alone gives
			// medicalemergency; story missions add cautionadvised. Neither case gives an empty
			// array, not null.
			if (MissionData.FireRequirement) {
				soundList.Add("dispatch_f_firereported");
				if (MissionData.MedicalRequirement) {
					soundList.Add("dispatch_f_casualtiesreported");
				}
			} else {
				if (!MissionData.FireRequirement && MissionData.MedicalRequirement) {
					soundList.Add("dispatch_f_medicalemergency");
				}
			}

			if( MissionData.Type == MissionData.MissionType.StoryMission ){
				soundList.Add("dispatch_f_cautionadvised");
			}

			return soundList.ToArray();
		}

		public string GetDispatchTexts() {
			if (MissionData == null || MissionData.Type == MissionData.MissionType.Tutorial) {
				return null;
			}

			var sb = new StringBuilder();

			if (MissionData.FireRequirement) {
				sb.Append(LocalizationHelper.Get("DISPATCH_OBJECTIVE_2", LocalizationHelper.Sheet.Map));

				if (MissionData.MedicalRequirement) {
					sb.Append(", ");
					sb.Append(LocalizationHelper.Get("DISPATCH_OBJECTIVE_6", LocalizationHelper.Sheet.Map));
				}
			} else {
				if (!MissionData.FireRequirement && MissionData.MedicalRequirement) {
					sb.Append(LocalizationHelper.Get("DISPATCH_OBJECTIVE_5", LocalizationHelper.Sheet.Map));
				}
			}

			if (MissionData.Type == MissionData.MissionType.StoryMission) {
				// A separator is added only when a fire or medical text is already present.
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(LocalizationHelper.Get("DISPATCH_OBJECTIVE_7", LocalizationHelper.Sheet.Map));
			}

			return sb.ToString();
		}

		public override string ToString() {
			// Random missions and a missing MissionData are shown by number; "D" formats the Id as
			// a plain integer, so 7 gives "7".
			if (MissionData == null || MissionData.Type == MissionData.MissionType.Random) {
				return string.Format(LocalizationHelper.Get("DISPATCH_NUMBERED", LocalizationHelper.Sheet.Map), Id.ToString("D"));
			}
			if (MissionData.Type == MissionData.MissionType.StoryMission) {
				return LocalizationHelper.Get("DISPATCH_STORY_MISSION", LocalizationHelper.Sheet.Map);
			}
			return MissionData.Name;
		}
	}
}
