public static class SaveSlot
{
    /// <summary>
    /// The slot written when the player leaves the map or a station.
    /// </summary>
    public const int Autosave = 0;
}
