namespace Fragment
{
    /// <summary>
    /// The unit has fainted.
    /// </summary>
    public class IncapacitateMessage
    {
        public IncapacitateMessage(UnitMediator unit)
        {
            Unit = unit;
        }

        public UnitMediator Unit { get; private set; }
    }
}
