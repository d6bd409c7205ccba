/// <summary>
/// How StaffStats.Merge applies a modifier's values to the stats.
/// </summary>
public enum StatsMergeType
{
    overwrite,
    add,
    multiply
}
