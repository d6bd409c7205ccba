/*
 * Fills one crew list row from a Staff record and, when clicked, selects that staff member's unit
 * through its mediator. A null staff turns the row into an empty slot, and GetStaff returns
 * whatever was last set.
 */
using System;
using Fragment;
using Fragment.R2;
using Fragment.R2.GUI;
using Fragment.R2.PlayerProgression;
using UnityEngine;

public class ManageCrewListItem : MonoBehaviour
{
	private Staff _staff;

	public UISprite PortraitSprite;

	public UILabel NameLabel;

	public UILabel TypeLabel;

	public UISprite TypeSprite;

	public UILabel StatusLabel;

	public UISprite RankSprite;

	public UILabel RankLabel;

	public void SetStaff(Staff staff)
	{
		_staff = staff;
		// With null, all seven widgets are disabled but keep their previous text and sprites.
		bool isEmpty = staff == null;
		PortraitSprite.enabled = !isEmpty;
		NameLabel.enabled = !isEmpty;
		TypeLabel.enabled = !isEmpty;
		TypeSprite.enabled = !isEmpty;
		StatusLabel.enabled = !isEmpty;
		RankSprite.enabled = !isEmpty;
		RankLabel.enabled = !isEmpty;
		if (staff != null)
		{
			PortraitSprite.spriteName = staff.GUIPicture;
			NameLabel.text = staff.Name;
			TypeSprite.spriteName = GUIHelper.GetSmallTypeSprite(staff.Type);
			TypeLabel.text = staff.Type.ToString();
			TypeLabel.color = staff.Type != StaffTemplate.Type.Firefighter ? Color.green : Color.red;
			// Health is divided and multiplied by 100, so a health of 75 shows as "Status: 75%".
			StatusLabel.text = "Status: " + (staff.Health / 100f * 100f).ToString("G7") + "%";
			RankSprite.spriteName = staff.RankGUIPicture;
		}
	}

	public Staff GetStaff()
	{
		return _staff;
	}

	private void OnClick()
	{
		// Clicking an empty row does nothing.
		if (_staff != null)
		{
			StationUnitMediator stationUnitMediator = StateObjectHolder.GetActiveStateObjectHolder().GetMediator(_staff) as StationUnitMediator;
			stationUnitMediator.SelectUnit();
		}
	}
}
