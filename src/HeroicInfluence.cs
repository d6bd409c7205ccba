/// <summary>
/// Talent whose multiply-type block scales health, setup, extinguishing, door breaking, climbing
/// and carry by 1.1 when merged; oxygen, air threshold and salary stay unchanged.
/// </summary>
public class HeroicInfluence : Talent
{
    public HeroicInfluence()
        : base("FIREFIGHTER_TALENT_RANK_5_A", "FIREFIGHTER_TALENT_INFO_5_A",
                new FirefighterStats[]
                {
                    new FirefighterStats(1.1f, 1, 1f, 1f, 1.1f, 1.1f, 1.1f, 1.1f, 1.1f,  StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman9";
        }
    }
}
