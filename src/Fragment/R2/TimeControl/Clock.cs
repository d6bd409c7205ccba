/*
 * Clock whose time is the frame's delta scaled by its own TimeScale and by every ancestor's. A
 * paused parent therefore yields zero for all its children.
 */
namespace Fragment.R2.TimeControl
{
    public class Clock
    {
        private readonly Clock _parent;

        public Clock(Clock parent)
        {
            _parent = parent;
            TimeScale = 1f;
        }

        public bool IsPaused { get; set; }

        public float TimeScale { get; set; }

        /// <summary>
        /// The frame's time on this clock: zero while paused.
        /// </summary>
        public float DeltaTime
        {
            get
            {
                if (IsPaused)
                    return 0f;

                // Example: a parent at scale 2, this clock at 0.5 and a 0.02 s frame give 0.02 * 2
                // * 0.5 = 0.02.
                return (_parent != null ? _parent.DeltaTime : UnityEngine.Time.deltaTime) * TimeScale;
            }
        }
    }
}
