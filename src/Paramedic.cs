using Fragment.Pathfinding.UnitStats;
using Fragment.R2.PlayerProgression;

public class Paramedic : Staff
{
    private const float BaseSetupTime = 2f;

    /// <summary>
    /// Starts with health 100, salary 100, carry speed 5, revival chance 0.4 and the other stats
    /// at 1.
    /// </summary>
    public Paramedic(StaffTemplate template)
        : base(template, new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f))
    {
    }

    /// <summary>
    /// Seconds to set up the stretcher: two at a setup speed of 1, less the faster the paramedic.
    /// </summary>
    public float SetupTime
    {
        get { return BaseSetupTime / Stats.SetupSpeed; }
    }
}
