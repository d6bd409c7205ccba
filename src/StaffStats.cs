/// <summary>
/// Defines the Stats for a staff.
/// </summary>
public class StaffStats
{
    /// <summary>
    /// The incoming block's type, not the receiver's, decides in Merge whether its values
    /// overwrite, add to or multiply the receiver's values.
    /// </summary>
    public StatsMergeType MergeType;

    public StaffStats(float health, int salary, float setupSpeed, StatsMergeType mergeType = StatsMergeType.overwrite)
    {
        Salary = salary;
        MaxHealth = health;
        MergeType = mergeType;
        SetupSpeed = setupSpeed;
    }

    /// <summary>
    /// All-zero values with the add type make a neutral block: merging it changes nothing, which is
    /// how the command-only talents supply stats.
    /// </summary>
    public StaffStats()
    {
        Salary = 0;
        MaxHealth = 0;
        MergeType = StatsMergeType.add;
        SetupSpeed = 0f;
    }

    public float MaxHealth
    {
        get; private set;
    }

    public int Salary
    {
        get; private set;
    }

    public float SetupSpeed
    {
        get; private set;
    }

    /// <summary>
    /// Null is ignored, and a merge type outside the three handled cases falls to the default
    /// branch and changes nothing.
    /// </summary>
    public virtual void Merge(StaffStats stats)
    {
        if (stats == null)
        {
            return;
        }

        switch (stats.MergeType)
        {
            case StatsMergeType.overwrite:
                OverwriteStats(stats);
                break;
            case StatsMergeType.add:
                AddStats(stats);
                break;
            case StatsMergeType.multiply:
                MultiplyStats(stats);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Merges the stats in the following order:
    /// 1. overwrite
    /// 2. add
    /// 3. multiply
    /// </summary>
    public virtual void Merge(StaffStats[] statsArray)
    {
        // Order matters because the steps do not commute: health 100 with a +20 add and a ×1.2
        // multiply gives (100 + 20) × 1.2 = 144, while the reverse order would give 140, and an
        // overwrite applied last would discard both.
        statsArray = SortStats(statsArray, 
                            StatsMergeType.overwrite,
                            StatsMergeType.add,
                            StatsMergeType.multiply);

        for (int i = 0; i < statsArray.Length; ++i)
        {
            Merge(statsArray[i]);
        }
    }

    /// <summary>
    /// Sorts stats in passed order.
    /// </summary>
    private StaffStats[] SortStats(StaffStats[] stats, params StatsMergeType[] order)
    {
        // Sized to the input; with distinct types in order, each block is placed once, grouped by
        // the listed types and keeping input order within each type.
        StaffStats[] sorted = new StaffStats[stats.Length];
        int index = 0;

        for (int i = 0; i < order.Length; ++i)
        {
            for (int j = 0; j < stats.Length; ++j)
            {
                if (stats[j].MergeType == order[i])
                {
                    sorted[index++] = stats[j];
                }
            }
        }

        // Second pass appends blocks whose type is not in order, so they are merged last instead
        // of being dropped.
        foreach (StaffStats stat in stats)
        {
            bool found = false;
            for (int i = 0; i < order.Length; ++i)
            {
                if (stat.MergeType == order[i])
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                sorted[index++] = stat;
            }
        }

        return sorted;
    }

    private void OverwriteStats(StaffStats stats)
    {
        Salary = stats.Salary;
        MaxHealth = stats.MaxHealth;
        SetupSpeed = stats.SetupSpeed;
    }

    private void AddStats(StaffStats stats)
    {
        Salary += stats.Salary;
        MaxHealth += stats.MaxHealth;
        SetupSpeed += stats.SetupSpeed;
    }

    private void MultiplyStats(StaffStats stats)
    {
        // Salary is an int multiplied by an int, so multiply-type blocks pass 1 to keep it
        // unchanged.
        Salary *= stats.Salary;
        MaxHealth *= stats.MaxHealth;
        SetupSpeed *= stats.SetupSpeed;
    }

    public override bool Equals(object obj)
    {
        StaffStats sStats = obj as StaffStats;

        // MergeType is compared too, so the same numbers under a different merge type are not
        // equal.
        if (sStats == null ||
           MergeType != sStats.MergeType ||
           Salary != sStats.Salary ||
           MaxHealth != sStats.MaxHealth ||
           SetupSpeed != sStats.SetupSpeed)
        {
            return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // Built from the values Equals compares, so equal stats hash alike.
        return MergeType.GetHashCode() ^
                Salary ^
                (int)MaxHealth ^
                (int)SetupSpeed;
    }
}
