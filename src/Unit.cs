using Fragment;

/// <summary>
/// A unit of the player's: a staff member or a vehicle.
/// </summary>
public abstract class Unit : IModel
{
    public enum Status
    {
        AtStation,
        Injured,
        EnRouteToMission,
        OnMission
    }

    public Status CurrentStatus { get; set; }

    /// <summary>
    /// A unit keeps its state from one mission to the next, so there is nothing to reset.
    /// </summary>
    public virtual void Reset()
    {
    }
}
