namespace Fragment.R2.TimeControl
{
    /// <summary>
    /// The game's clocks. Real time runs beside the others; map and mission time run on main time,
    /// so pausing or scaling main time pauses or scales them too.
    /// </summary>
    public class TimeControls
    {
        public TimeControls()
        {
            RealTime = new Clock(null);
            MainTime = new Clock(null);
            MapTime = new Clock(MainTime);
            MissionTime = new Clock(MainTime);
        }

        public Clock RealTime { get; private set; }
        public Clock MainTime { get; private set; }
        public Clock MapTime { get; private set; }
        public Clock MissionTime { get; private set; }
    }
}
