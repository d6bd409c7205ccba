namespace Fragment
{
    /// <summary>
    /// A staff member has gained a rank and is offered the upgrade's two talents.
    /// </summary>
    public class RankUpMessage
    {
        public RankUpMessage(RankUpgrade rankUp)
        {
            RankUp = rankUp;
        }

        public RankUpgrade RankUp { get; private set; }
    }
}
