/// <summary>
/// Talent whose multiply-type block scales setup speed by 1.2 when merged; its other factors of 1
/// leave the remaining stats unchanged.
/// </summary>
public class FireHydraulicsTraining : Talent
{
    public FireHydraulicsTraining()
        : base("FIREFIGHTER_TALENT_RANK_1_B", "FIREFIGHTER_TALENT_INFO_1_B",
                new FirefighterStats[]
                {
                    new FirefighterStats(1f, 1, 1f, 1f, 1.2f, 1f, 1f, 1f, 1f,  StatsMergeType.multiply)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman2";
        }
    }
}
