using Fragment.R2.PlayerProgression;

/// <summary>
/// A vehicle's driver. Engineers come with their vehicle and take no staff slot.
/// </summary>
public class Engineer : Staff
{
    public Engineer()
        : base(new StaffTemplate(), new StaffStats(100f, 0, 1f))
    {
    }
}
