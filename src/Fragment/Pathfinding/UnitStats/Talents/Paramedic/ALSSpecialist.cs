/*
 * Paramedic talent granting a stabilize-victim command; its single zero-valued add-type StaffStats
 * block leaves every stat unchanged when merged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class ALSSpecialist : Talent
    {
        public ALSSpecialist()
            : base("PARAMEDIC_TALENT_RANK_4_A", "PARAMEDIC_TALENT_INFO_4_A",
                    new StaffStats[] { new StaffStats() },
                    new UnitCommand[] { new StabilizeVictimCommand() })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic7";
            }
        }
    }
}
