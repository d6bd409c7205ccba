/// <summary>
/// Talent whose multiply-type block scales maximum oxygen by 1.5 when merged, e.g. 100 becomes 150;
/// every other stat stays unchanged.
/// </summary>
public class SCBASpecialist : Talent
{
    public SCBASpecialist()
        : base("FIREFIGHTER_TALENT_RANK_4_A", "FIREFIGHTER_TALENT_INFO_4_A",
                new FirefighterStats[]
                {
                    new FirefighterStats(1f, 1, 1.5f, 1f, 1f, 1f, 1f, 1f, 1f, StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman7";
        }
    }
}
