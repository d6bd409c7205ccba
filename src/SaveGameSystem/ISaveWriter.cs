using System.IO;

namespace SaveGameSystem
{
    /// <summary>
    /// Writes a save game to a stream and reads it back.
    /// </summary>
    public interface ISaveWriter
    {
        SaveSettings Settings { get; set; }

        SaveGame ReadSave(Stream stream);

        void WriteSave(SaveGame save, Stream stream);
    }
}
