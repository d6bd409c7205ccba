/*
 * Paramedic talent granting a heal command; its single zero-valued add-type StaffStats block
 * leaves every stat unchanged when merged, so only the command matters.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class ALSTraining : Talent
    {
        public ALSTraining()
            : base("PARAMEDIC_TALENT_RANK_2_A", "PARAMEDIC_TALENT_INFO_2_A",
                    new StaffStats[] { new StaffStats() },
                    new UnitCommand[] { new HealCommand() })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic3";
            }
        }
    }
}
