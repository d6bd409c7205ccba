/// <summary>
/// Talent with no stat block and no commands; it shares its text keys and sprite with
/// HeroicInfluence.
/// </summary>
public class NaturalBornLeader : Talent
{
    public NaturalBornLeader()
        : base("FIREFIGHTER_TALENT_RANK_5_A", "FIREFIGHTER_TALENT_INFO_5_A", null)
    { }

    public override string SpriteName
    {
        get
        {
            return "talent_fireman9";
        }
    }
}
