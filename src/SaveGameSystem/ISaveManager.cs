using System.IO;

namespace SaveGameSystem
{
    /// <summary>
    /// Knows where the save slots are kept.
    /// </summary>
    public interface ISaveManager
    {
        int NumberOfSlots { get; }

        /// <summary>A stream to write the slot's save to; the caller disposes it.</summary>
        Stream GetSaveStream(int slot);

        /// <summary>A stream to read the slot's save from; the caller disposes it.</summary>
        Stream GetLoadStream(int slot);

        /// <summary>The header of the save in a slot, or null for an empty slot.</summary>
        SaveHeader GetHeader(int slot);

        bool IsManualSaveAllowed(int slot);
    }
}
