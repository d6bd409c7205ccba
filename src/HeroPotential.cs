/// <summary>
/// Talent whose multiply-type block scales health, setup, extinguishing, door breaking, climbing
/// and carry by 1.2 when merged; oxygen, air threshold and salary stay unchanged.
/// </summary>
public class HeroPotential : Talent
{
    public HeroPotential()
        : base("FIREFIGHTER_TALENT_RANK_5_B", "FIREFIGHTER_TALENT_INFO_5_B",
                new FirefighterStats[]
                {
                    new FirefighterStats(1.2f, 1, 1f, 1f, 1.2f, 1.2f, 1.2f, 1.2f, 1.2f,  StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman10";
        }
    }
}
