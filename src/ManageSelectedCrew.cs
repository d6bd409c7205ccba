/*
 * Shows details for the currently selected staff member and lets the player dismiss them. Awake
 * subscribes to selection messages and wires the dismiss button, and OnDestroy undoes both. Start
 * hides the panel; later Staff selections refill and reactivate it.
 */
using System;
using Fragment;
using Fragment.R2;
using Fragment.R2.GUI;
using Fragment.R2.PlayerProgression;
using UnityEngine;

public class ManageSelectedCrew : MonoBehaviour
{
	private Staff _staff;

	public UISprite PortraitSprite;

	public UILabel NameLabel;

	public UILabel TypeLabel;

	public UISprite TypeSprite;

	public UILabel MissionLabel;

	public UILabel StatusLabel;

	public UIButton DismissButton;

	private RankItem[] _ranks;

	private ISubscription<UnitSelectionChangedMessage> _unitSelectionChangedSub;

	private void Awake()
	{
		_ranks = GetComponentsInChildren<RankItem>();
		// Subscribing in Awake lets the panel still receive selections while it is inactive.
		_unitSelectionChangedSub = AppManager.EventAggregator.Subscribe<UnitSelectionChangedMessage>(UnitSelectionChangedMessage, false);
		EventDelegate.Add(DismissButton.onClick, OnDismissButtonClick);
	}

	private void OnDestroy()
	{
		AppManager.EventAggregator.UnSubscribe(_unitSelectionChangedSub);
		EventDelegate.Remove(DismissButton.onClick, OnDismissButtonClick);
	}

	private void Start()
	{
		SetSelectedStaff(null);
	}

	private void UnitSelectionChangedMessage(UnitSelectionChangedMessage message)
	{
		Staff staff = message.SelectedUnit as Staff;
		// Selecting a unit that is not Staff leaves the panel unchanged.
		if (staff != null)
		{
			SetSelectedStaff(staff);
		}
	}

	private void OnDismissButtonClick()
	{
		DismissStaff(_staff);
	}

	private void DismissStaff(Staff staff)
	{
		if (_staff != null)
		{
			AppManager.Game.DismissStaff(staff);
			// After dismissal the panel clears and hides itself.
			SetSelectedStaff(null);
		}
	}

	private void SetSelectedStaff(Staff staff)
	{
		_staff = staff;
		gameObject.SetActive(staff != null);
		if (staff != null)
		{
			PortraitSprite.spriteName = staff.GetPortraitSpriteName(GUIHelper.PortraitSize.Medium);
			NameLabel.text = staff.Name;
			TypeSprite.spriteName = GUIHelper.GetSmallTypeSprite(staff.Type);
			TypeLabel.text = staff.Type.ToString();
			TypeLabel.color = staff.Type != StaffTemplate.Type.Firefighter ? Color.green : Color.red;
			// This uses the same health scaling as the list row but adds no prefix or percent
			// sign.
			StatusLabel.text = (staff.Health / 100f * 100f).ToString("G7");
			MissionLabel.text = "?";
			// Each RankItem found in Awake receives the whole staff record.
			foreach (RankItem rankItem in _ranks)
			{
				rankItem.SetRank(staff);
			}
		}
	}
}
