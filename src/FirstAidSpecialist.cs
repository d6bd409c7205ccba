/// <summary>
/// Talent granting a treat-victim command; its zero-valued add-type StaffStats leaves stats
/// unchanged when merged.
/// </summary>
public class FirstAidSpecialist : Talent
{
    public FirstAidSpecialist()
        : base("FIREFIGHTER_TALENT_RANK_4_B", "FIREFIGHTER_TALENT_INFO_4_B",
                new StaffStats[] { new StaffStats() },
                new UnitCommand[] { new TreatVictimCommand() })
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman8";
        }
    }
}
