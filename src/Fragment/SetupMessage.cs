namespace Fragment
{
    /// <summary>
    /// The unit starts or stops setting something up, on the ground or standing.
    /// </summary>
    public class SetupMessage
    {
        public SetupMessage(UnitMediator currentUnit, bool isStarting, bool onGround)
        {
            CurrentUnit = currentUnit;
            IsStarting = isStarting;
            OnGround = onGround;
        }

        public UnitMediator CurrentUnit { get; private set; }
        public bool IsStarting { get; private set; }
        public bool OnGround { get; private set; }
    }
}
