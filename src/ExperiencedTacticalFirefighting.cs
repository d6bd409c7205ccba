/// <summary>
/// Talent whose multiply-type block scales extinguishing power by 1.2 when merged; all other
/// factors are 1, so those stats stay unchanged.
/// </summary>
public class ExperiencedTacticalFirefighting : Talent
{
    public ExperiencedTacticalFirefighting()
        : base("FIREFIGHTER_TALENT_RANK_3_B", "FIREFIGHTER_TALENT_INFO_3_B",
               new FirefighterStats[]
               {
                   new FirefighterStats(1f, 1, 1f, 1f, 1f, 1.2f, 1f,1f, 1f, StatsMergeType.multiply)                 
               })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman6";
        }
    }
}
