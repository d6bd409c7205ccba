/*
 * Message with a moving unit's new speed; the mover may be any IMediator.
 */
namespace Fragment
{
    public class UnitSpeedChangedMessage
    {
        public UnitSpeedChangedMessage(float speed, IMediator movingUnit)
        {
            Speed = speed;
            MovingUnit = movingUnit;
        }

        public float Speed { get; private set; }
        public IMediator MovingUnit { get; private set; }
    }
}
