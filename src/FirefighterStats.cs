/// <summary>
/// Firefighter stat block that extends the shared staff stats with oxygen, air damage threshold,
/// extinguishing power, door breaking efficiency, climbing speed and carry speed. Merge first lets
/// the base combine health, salary and setup speed using the incoming block's merge type. It then
/// applies that same type to the six extra fields, but only when the incoming block is also a
/// FirefighterStats. Equals and GetHashCode extend the base versions with the same six fields.
/// </summary>
public class FirefighterStats : StaffStats
{
    /// <summary>
    /// Parameter order differs from storage order: health, salary and setupSpeed go to the base,
    /// and oxygen is stored as MaxOxygen.
    /// </summary>
    public FirefighterStats(float health, int salary, float oxygen, float airDamageThreshold, float setupSpeed, float extinguishingPower, float doorBreakingEfficiency, float climbingSpeed, float carrySpeed, StatsMergeType mergeType = StatsMergeType.overwrite) : base(health, salary, setupSpeed, mergeType)
    {
        MaxOxygen = oxygen;
        AirDamageThreshold = airDamageThreshold;
        ExtinguishingPower = extinguishingPower;
        DoorBreakingEfficiency = doorBreakingEfficiency;
        ClimbingSpeed = climbingSpeed;
        CarrySpeed = carrySpeed;
    }

    /// <summary>
    /// The implicit base constructor sets the add merge type and zero shared stats, so adding this
    /// all-zero block to another changes nothing.
    /// </summary>
    public FirefighterStats()
    {
        MaxOxygen = 0;
        AirDamageThreshold = 0f;
        ExtinguishingPower = 0f;
        DoorBreakingEfficiency = 0f;
        ClimbingSpeed = 0f;
        CarrySpeed = 0f;
    }

    public float MaxOxygen
    {
        get; private set;
    }

    public float AirDamageThreshold
    {
        get; private set;
    }

    public float ExtinguishingPower
    {
        get; private set;
    }

    public float DoorBreakingEfficiency
    {
        get; private set;
    }

    public float ClimbingSpeed
    {
        get; private set;
    }

    public float CarrySpeed
    {
        get; private set;
    }

    public override void Merge(StaffStats stats)
    {
        base.Merge(stats);

        // A plain StaffStats, or null, stops here, after only the shared fields have been merged
        // above.
        if (!(stats is FirefighterStats))
        {
            return;
        }

        switch (stats.MergeType)
        {
            case StatsMergeType.overwrite:
                OverwriteStats(stats as FirefighterStats);
                break;
            case StatsMergeType.add:
                AddStats(stats as FirefighterStats);
                break;
            // Talents use this case: a block with carry speed 1.2 turns a carry speed of 2 into
            // 2.4, and fields set to 1 stay as they were.
            case StatsMergeType.multiply:
                MultiplyStats(stats as FirefighterStats);
                break;
            default:
                break;
        }
    }

    private void OverwriteStats(FirefighterStats stats)
    {
        MaxOxygen = stats.MaxOxygen;
        AirDamageThreshold = stats.AirDamageThreshold;
        ExtinguishingPower = stats.ExtinguishingPower;
        DoorBreakingEfficiency = stats.DoorBreakingEfficiency;
        ClimbingSpeed = stats.ClimbingSpeed;
        CarrySpeed = stats.CarrySpeed;
    }

    private void AddStats(FirefighterStats stats)
    {
        MaxOxygen += stats.MaxOxygen;
        AirDamageThreshold += stats.AirDamageThreshold;
        ExtinguishingPower += stats.ExtinguishingPower;
        DoorBreakingEfficiency += stats.DoorBreakingEfficiency;
        ClimbingSpeed += stats.ClimbingSpeed;
        CarrySpeed += stats.CarrySpeed;
    }

    private void MultiplyStats(FirefighterStats stats)
    {
        MaxOxygen *= stats.MaxOxygen;
        AirDamageThreshold *= stats.AirDamageThreshold;
        ExtinguishingPower *= stats.ExtinguishingPower;
        DoorBreakingEfficiency *= stats.DoorBreakingEfficiency;
        ClimbingSpeed *= stats.ClimbingSpeed;
        CarrySpeed *= stats.CarrySpeed;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        FirefighterStats fStats = obj as FirefighterStats;

        // The base check has already rejected non-StaffStats; this also rejects a plain StaffStats
        // whose shared fields match.
        if (fStats == null ||
           MaxOxygen != fStats.MaxOxygen ||
           AirDamageThreshold != fStats.AirDamageThreshold ||
           ExtinguishingPower != fStats.ExtinguishingPower ||
           DoorBreakingEfficiency != fStats.DoorBreakingEfficiency ||
           ClimbingSpeed != fStats.ClimbingSpeed ||
           CarrySpeed != fStats.CarrySpeed)
        {
            return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // Fractions are truncated before the XOR, so 1.2 and 1.9 both contribute 1; stats that
        // Equals treats as equal still hash alike.
        return base.GetHashCode() ^
               (int)MaxOxygen ^
               (int)AirDamageThreshold ^
               (int)ExtinguishingPower ^
               (int)DoorBreakingEfficiency ^
               (int)ClimbingSpeed ^
               (int)CarrySpeed;
    }
}
