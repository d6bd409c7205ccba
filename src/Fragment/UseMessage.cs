namespace Fragment
{
    /// <summary>
    /// The unit uses something in the scene.
    /// </summary>
    public class UseMessage
    {
        public UseMessage(UnitMediator unit)
        {
            Unit = unit;
        }

        public UnitMediator Unit { get; private set; }
    }
}
