/// <summary>
/// Talent whose add-type block, when merged, raises maximum health by 20 and adds zero to salary
/// and setup speed.
/// </summary>
public class USARTraining : Talent
{
    public USARTraining()
        : base("FIREFIGHTER_TALENT_RANK_1_A", "FIREFIGHTER_TALENT_INFO_1_A",
                new StaffStats[]
                {
                    new StaffStats(20f, 0, 0f, StatsMergeType.add)
                })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman1";
        }
    }
}
