namespace Fragment
{
    /// <summary>
    /// The unit starts or stops treating a victim.
    /// </summary>
    public class StartOrStopTreatingMessage
    {
        public StartOrStopTreatingMessage(UnitMediator unit, bool isStarting)
        {
            Unit = unit;
            IsStarting = isStarting;
        }

        public UnitMediator Unit { get; private set; }
        public bool IsStarting { get; private set; }
    }
}
