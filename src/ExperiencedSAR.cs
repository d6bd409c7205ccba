/// <summary>
/// Talent whose multiply-type block scales carry speed by 1.2 when merged, leaving every other stat
/// unchanged.
/// </summary>
public class ExperiencedSAR : Talent
{
    public ExperiencedSAR()
        : base("FIREFIGHTER_TALENT_RANK_3_A", "FIREFIGHTER_TALENT_INFO_3_A",
               new FirefighterStats[]
               {
                   new FirefighterStats(1f, 1, 1f, 1f, 1f, 1f, 1f, 1f, 1.2f, StatsMergeType.multiply)
               })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman5";
        }
    }
}
