/*
 * Shows one dispatch vehicle as a list entry. Setting CurrentVehicle fills in the portrait, name,
 * callsign and status. Status-changed messages keep the status label current, and a button click
 * sends the vehicle to TargetDispatch when that dispatch has room. Awake attaches the subscription
 * and click handler, and OnDestroy removes them.
 */
using System;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using UnityEngine;

namespace Fragment.R2.Map.GUI
{
	public class DispatchVehicleListItem : MonoBehaviour
	{
		#region For Inspector
		public UIButton Button;
		public UISprite PortraitSprite;
		public UITexture MaskTexture;
		public UILabel NameLabel;
		public UILabel CallsignLabel;
		public UILabel StatusLabel;
		#endregion

		#region Private Variables
		private ISubscription<VehicleStatusChangedMessage> _statusChangedSub;

		private DispatchVehicleMediator _currentVehicle;
		private bool _isSelected;
		#endregion

		public enum State
		{
			None,
			CurrentDispatch,
			OtherDispatch
		}

		public DispatchVehicleMediator CurrentVehicle
		{
			get { return _currentVehicle; }
			// Each assignment redraws every field, even for the same vehicle; assigning null
			// leaves the previous display in place.
			set
			{
				_currentVehicle = value;
				UpdateContents();
			}
		}

		public Dispatch TargetDispatch { get; set; }

		/// <summary>
		/// Set only in UpdateContents, from whether the vehicle had a TargetDispatch at that
		/// moment.
		/// </summary>
		public bool IsSelected { get { return _isSelected; } }

		#region MonoBehaviour Methods
		void Awake()
		{
			_statusChangedSub = AppManager.EventAggregator.Subscribe<VehicleStatusChangedMessage>(HandleStatusChanged, false);
			EventDelegate.Add(Button.onClick, HandleButtonOnClick);
		}

		void OnDestroy()
		{
			AppManager.EventAggregator.UnSubscribe(_statusChangedSub);
			EventDelegate.Remove(Button.onClick, HandleButtonOnClick);
		}

		#endregion

		#region Private Methods
		private void UpdateContents()
		{
			if (CurrentVehicle == null) return;

			PortraitSprite.spriteName = CurrentVehicle.VehicleModel.GetPortraitSpriteName(GUIHelper.PortraitSize.Small);
			MaskTexture.mainTexture = CurrentVehicle.VehicleModel.GetPortraitMaskTexture(GUIHelper.PortraitSize.Small);

			NameLabel.text = CurrentVehicle.VehicleModel.Name;
			CallsignLabel.text = CurrentVehicle.VehicleModel.Callsign;
			StatusLabel.text = CurrentVehicle.StatusString;

			_isSelected = CurrentVehicle.TargetDispatch != null;
		}

		private void HandleButtonOnClick()
		{
			// Clicks do nothing until both a vehicle and a target dispatch are set.
			if (CurrentVehicle == null || TargetDispatch == null) return;

			if (TargetDispatch.HasRoomForVehicle)
				CurrentVehicle.Dispatch(TargetDispatch);
		}

		private void HandleStatusChanged(VehicleStatusChangedMessage msg)
		{
			if (CurrentVehicle == null) return;

			// Messages for other vehicles are ignored, and only the status label is refreshed.
			if (msg.Vehicle == CurrentVehicle.VehicleModel)
				StatusLabel.text = CurrentVehicle.StatusString;
		}
		#endregion
	}
}
