/// <summary>
/// Talent whose multiply-type block scales door breaking efficiency by 1.2 when merged; every other
/// factor is 1, so those stats stay unchanged.
/// </summary>
public class ForcedEntryQualification : Talent
{
    public ForcedEntryQualification()
        : base("FIREFIGHTER_TALENT_RANK_2_B", "FIREFIGHTER_TALENT_INFO_2_B",
                new FirefighterStats[]
                {
                    new FirefighterStats(1f, 1, 1f, 1f, 1f, 1f, 1.2f, 1f, 1f,  StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman4";
        }
    }
}
