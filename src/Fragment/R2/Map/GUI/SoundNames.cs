namespace Fragment.R2.Map.GUI
{
    /// <summary>
    /// The sound groups of the GUI; each is named as its value.
    /// </summary>
    public static class SoundNames
    {
        public enum UISoundName
        {
            UI_MissionDisappear
        }

        public static string GetSoundName(UISoundName soundName)
        {
            return soundName.ToString();
        }
    }
}
