namespace Fragment
{
    /// <summary>
    /// The carried victim has been put down.
    /// </summary>
    public class VictimDroppedMessage
    {
        public VictimDroppedMessage(UnitMediator victim)
        {
            Victim = victim;
        }

        public UnitMediator Victim { get; private set; }
    }
}
