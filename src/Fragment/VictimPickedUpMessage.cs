namespace Fragment
{
    /// <summary>
    /// The victim has been picked up to be carried.
    /// </summary>
    public class VictimPickedUpMessage
    {
        public VictimPickedUpMessage(UnitMediator victim)
        {
            Victim = victim;
        }

        public UnitMediator Victim { get; private set; }
    }
}
