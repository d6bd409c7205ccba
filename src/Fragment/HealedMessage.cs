namespace Fragment
{
    /// <summary>
    /// The unit has recovered.
    /// </summary>
    public class HealedMessage
    {
        public HealedMessage(UnitMediator unit)
        {
            Unit = unit;
        }

        public UnitMediator Unit { get; private set; }
    }
}
