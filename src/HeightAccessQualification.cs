/// <summary>
/// Talent whose multiply-type block scales climbing speed by 1.2 when merged; its other factors of
/// 1 leave the remaining stats unchanged.
/// </summary>
public class HeightAccessQualification : Talent
{
    public HeightAccessQualification()
        : base("FIREFIGHTER_TALENT_RANK_2_A", "FIREFIGHTER_TALENT_INFO_2_A",
                new FirefighterStats[]
                {
                    new FirefighterStats(1f, 1, 1f, 1f, 1f, 1f, 1f, 1.2f, 1f,  StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman3";
        }
    }
}
