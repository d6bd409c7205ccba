using Fragment;
using Fragment.R2;
using UnityEngine;

/// <summary>
/// A staff member in a mission: inside its vehicle until it steps out.
/// </summary>
public abstract class StaffMediator : UnitMediator
{
    protected StaffMediator(Staff staff) : base(staff)
    {
        StaffModel = staff;
    }

    public Staff StaffModel { get; private set; }

    /// <summary>
    /// The tool in the staff member's hands; null when there is none.
    /// </summary>
    public ToolMediator CurrentTool { get; set; }

    /// <summary>
    /// The tool goes back to the storage it was taken from, if any, and out of sight; the hands
    /// are empty after.
    /// </summary>
    public void ReturnCurrentTool()
    {
        if (CurrentTool.ToolStorage != null)
        {
            CurrentTool.ToolStorage.ReturnToolToStorage(CurrentTool);
        }

        CurrentTool.DestroyView();
        CurrentTool = null;
    }

    /// <summary>
    /// The staff member appears standing at the position, facing its way.
    /// </summary>
    public void ExitVehicle(Transform position)
    {
        if (CurrentView == null)
        {
            CreateView<StaffView>();
            AddAnimator();
        }

        CurrentView.transform.position = position.position;
        CurrentView.transform.rotation = position.rotation;
        ShowView();
    }

    /// <summary>
    /// The animator that plays the staff member's moves on its view.
    /// </summary>
    protected virtual void AddAnimator()
    {
        CurrentView.gameObject.AddComponent<StaffAnimator>().Mediator = this;
    }
}
