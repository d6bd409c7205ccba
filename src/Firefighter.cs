using Fragment.R2.PlayerProgression;

public class Firefighter : Staff
{
    /// <summary>
    /// Starts with health 100, salary 100, oxygen 200, air damage threshold 20, carry speed 5 and
    /// the other stats at 1.
    /// </summary>
    public Firefighter(StaffTemplate template)
        : base(template, new FirefighterStats(100f, 100, 200f, 20f, 1f, 1f, 1f, 1f, 5f))
    {
    }

    public float DoorBreakingEfficiency
    {
        get { return ((FirefighterStats)Stats).DoorBreakingEfficiency; }
    }
}
