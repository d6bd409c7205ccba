namespace SaveGameSystem
{
    /// <summary>
    /// Rebuilds the objects and statics that a save game holds.
    /// </summary>
    public interface ISaveDataRestorer
    {
        SaveSettings Settings { get; set; }

        /// <summary>Creates every saved object, registers it with the save and restores its fields;
        /// sets the saved static fields.</summary>
        void RestoreSave(SaveGame save);
    }
}
