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
    /// The staff member appears standing at the position, facing its way.
    /// </summary>
    public void ExitVehicle(Transform position)
    {
        if (CurrentView == null)
        {
            CreateView<StaffView>();
        }

        CurrentView.transform.position = position.position;
        CurrentView.transform.rotation = position.rotation;
        ShowView();
    }
}
