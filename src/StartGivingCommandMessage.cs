namespace Fragment
{
    /// <summary>
    /// The player is to give the command to the unit.
    /// </summary>
    public class StartGivingCommandMessage
    {
        public StartGivingCommandMessage(UnitMediator unit, UnitCommand command)
        {
            Unit = unit;
            Command = command;
        }

        public UnitMediator Unit { get; private set; }
        public UnitCommand Command { get; private set; }
    }
}
