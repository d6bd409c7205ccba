/*
 * Announces a newly hired staff member. It listens to the static GameManager.StaffHired event,
 * switches the GUI to the PersonnelHired state, and fills the portrait, rank, type and name
 * widgets. The view button then selects the hired member's unit through the mediator held by the
 * active state object holder.
 */
using UnityEngine;
using Fragment.R2.PlayerProgression;

public class PersonnelHiredView : MonoBehaviour
{
    public UISprite PortraitSprite;
    public UISprite TypeSprite;
    public UISprite RankSprite;
    public UILabel NameLabel;

    private UIButton _viewButton;
    private Staff _staff;



    private void Awake()
    {
        // The button is looked up by the child name ViewButton, so renaming that child in the
        // hierarchy breaks this lookup.
        _viewButton = transform.FindComponent<UIButton>("ViewButton", false, false);
        EventDelegate.Add(_viewButton.onClick, HandleViewButtonOnClick);
        GameManager.StaffHired += GameManager_StaffHired;
    }

    private void OnDestroy()
    {
        EventDelegate.Remove(_viewButton.onClick, HandleViewButtonOnClick);
        // StaffHired is static, so the handler must be removed here or it would keep firing for a
        // destroyed view.
        GameManager.StaffHired -= GameManager_StaffHired;
    }

    private void GameManager_StaffHired(Staff obj)
    {
        MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.PersonnelHired);
        SetStaff(obj);
    }

    private void HandleViewButtonOnClick()
    {
        // Before any hire has been announced there is no member to select, so the click is
        // ignored.
        if (_staff == null)
        {
            return;
        }

        var mediator = StateObjectHolder.GetActiveStateObjectHolder().GetMediator(_staff) as StationUnitMediator;
        mediator.SelectUnit();
    }

    private void SetStaff(Staff staff)
    {
        this._staff = staff;
        PortraitSprite.spriteName = staff.GetPortraitSpriteName(GUIHelper.PortraitSize.Huge);
        RankSprite.spriteName = staff.RankGUIPicture;
        TypeSprite.spriteName = GetTypeSpriteName(staff.Type);
        NameLabel.text = staff.Name;
    }

    private string GetTypeSpriteName(StaffTemplate.Type type)
    {
        return GUIHelper.GetLargeTypeSprite(type);
    }
}
