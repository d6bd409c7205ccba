/*
 * Grid cell that shows one dispatched vehicle's portrait, mask and callsign, or hides them while
 * it has no vehicle. Setting TargetVehicle refreshes the display at once, and while enabled the
 * cell subscribes to vehicle status messages and refreshes on those for its vehicle. The main
 * button publishes a click message carrying this cell, and the remove button sends the vehicle
 * back to its station. Button handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace Fragment.R2.Map.GUI
{
	/// <summary>
	/// Represents an individual item/prefab in a grid that is used to display the selected dispatch vehicles.
	/// </summary>
	public class DispatchVehicleGridItem : MonoBehaviour
	{
		#region Fields

		public UIButton Button;
		public UISprite PortraitSprite;
		public UITexture MaskTexture;
		public UILabel CallsignLabel;
		public UIButton RemoveButton;
		/// <summary>
		/// A null vehicle marks an empty cell, and UpdateInfo hides its visuals.
		/// </summary>
		private DispatchVehicleMediator _targetVehicle;
		private bool _isSelected;
		private ISubscription<VehicleStatusChangedMessage> _statusChangedSub;

		#endregion


		#region Properties

		public virtual DispatchVehicleMediator TargetVehicle
		{
			get { return this._targetVehicle; }
			set
			{
				this._targetVehicle = value;
				UpdateInfo();
			}
		}

		public bool IsSelected
		{
			get { return this._isSelected; }
			set { _isSelected = value; }
		}

		#endregion


		#region MonoBehaviour Methods

		void Awake()
		{
			EventDelegate.Add(Button.onClick, HandleItemButtonClicked);
			EventDelegate.Add(RemoveButton.onClick, RemoveDispatchedVehicle);
		}

		void OnEnable()
		{
			UpdateInfo();

			// The null check keeps a second subscription from being made if the field still holds
			// one.
			if (_statusChangedSub == null)
			{
				_statusChangedSub = AppManager.EventAggregator.Subscribe<VehicleStatusChangedMessage>(HandleStatusChanged);
			}
		}

		void OnDisable()
		{
			if (_statusChangedSub != null)
			{
				// Disposing ends delivery while disabled; the next OnEnable subscribes again and
				// refreshes, covering any changes missed.
				_statusChangedSub.Dispose();
				_statusChangedSub = null;
			}
		}

		void OnDestroy()
		{
			EventDelegate.Remove(Button.onClick, HandleItemButtonClicked);
			EventDelegate.Remove(RemoveButton.onClick, RemoveDispatchedVehicle);
		}

		#endregion


		#region Utility Methods

		/// <summary>
		/// Calls to it are compiled only into editor builds and stripped from the others.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		void VerifyStructure()
		{
			// Errors are logged with this object as context, so the editor can highlight the
			// faulty cell.
			if( !( Toolkit.AreAllAttributesNotNull(
				CallsignLabel,
				RemoveButton,
				Button) ) )
			{
				Debug.LogError("Missing some required editor fields", this);
			}
		}


		#endregion


		#region Private Methods

		// Updates the displayed portrait and callsign for the target vehicle.
		protected virtual void UpdateInfo()
		{
			// An empty cell disables the portrait, mask and label and hides the remove button;
			// sprite, texture and text are set only when a vehicle exists.
			bool isEmpty = TargetVehicle == null;
			PortraitSprite.enabled = !isEmpty;
			MaskTexture.enabled = !isEmpty;
			CallsignLabel.enabled = !isEmpty;
			RemoveButton.gameObject.SetActive(!isEmpty);
			if (TargetVehicle != null)
			{
				PortraitSprite.spriteName = TargetVehicle.VehicleModel.GetPortraitSpriteName(GUIHelper.PortraitSize.Small);
				MaskTexture.mainTexture = TargetVehicle.VehicleModel.GetPortraitMaskTexture(GUIHelper.PortraitSize.Small);
				CallsignLabel.text = TargetVehicle.VehicleModel.Callsign;
			}
		}

		protected virtual void HandleStatusChanged(VehicleStatusChangedMessage msg)
		{
			// Messages about other vehicles are ignored; an empty cell refreshes on any status
			// message.
			if (TargetVehicle == null || msg.Vehicle == TargetVehicle.VehicleModel)
			{
				UpdateInfo();
			}
		}

		// Returns the dispatched vehicle to its station.
		private void RemoveDispatchedVehicle()
		{
			// Clicking remove on an empty cell does nothing.
			if (_targetVehicle == null)
				return;
			_targetVehicle.ReturnToStation();
		}

		// Handles what to do after this item is clicked.
		private void HandleItemButtonClicked()
		{
			// Passing this cell lets listeners tell which grid item was clicked.
			AppManager.EventAggregator.Publish( new DispatchVehicleGridItemClickedMessage(this) );
		}


		#endregion
	}
}
