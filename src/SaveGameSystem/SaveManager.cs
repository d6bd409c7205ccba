/*
 * Maps numbered save slots to files in the configured save-game directory and opens file streams
 * on them for SaveSystem. The slot equal to SaveSlot.Autosave uses autosave.save, and every other
 * slot uses savegame{slot}.save. Headers reads each slot's file through SaveSystem.Writer, one
 * slot at a time, and leaves null in place of a missing file. Manual saving is allowed only in
 * slots numbered above the autosave slot.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using UnityEngine;

namespace SaveGameSystem {
    public class SaveManager : ISaveManager {
        const string SaveFileName = "savegame{0}.save";

        /// <summary>
        /// Each read creates the directory if it is missing, so a path built from it can be opened
        /// for writing on first use.
        /// </summary>
        string SaveDirectory
        {
            get
            {
                if(!Directory.Exists(Config.GetSaveGamePath()))
                    Directory.CreateDirectory(Config.GetSaveGamePath());
                return Config.GetSaveGamePath();
            }
        }

        #region Properties

        public int NumberOfSlots
        {
            get { return 10; }
        }

        public ReadOnlyCollection<SaveHeader> Headers
        {
            get { return ReadHeaders().AsReadOnly(); }
        }
        #endregion

        #region Interface Methods
        public virtual Stream GetSaveStream(int slot)
        {
            return GetSaveStream(GetSaveSlotPath(slot));
        }

        public virtual Stream GetLoadStream(int slot)
        {
            return GetLoadStream(GetSaveSlotPath(slot));
        }

        /// <summary>
        /// Returns null for a slot without a file, so Headers keeps one entry per slot. Otherwise
        /// the whole save is read through the current Writer, and only its header is returned.
        /// </summary>
        public virtual SaveHeader GetHeader(int slot)
        {
            var path = GetSaveSlotPath(slot);
            if(!File.Exists(path))
                return null;
            using (var stream = GetLoadStream(slot))
            {
                var saveGame = SaveSystem.Writer.ReadSave(stream);
                return saveGame.Header;
            }
        }

        public virtual bool IsManualSaveAllowed(int slot)
        {
            return slot > SaveSlot.Autosave;
        }
        #endregion

        #region Helper Methods
        List<SaveHeader> ReadHeaders()
        {
            var headers = new List<SaveHeader>(NumberOfSlots);
            // List index i holds the header of slot i, covering slots 0 to NumberOfSlots - 1.
            for (int i = 0; i < NumberOfSlots; i++)
            {
                headers.Add(GetHeader(i));
            }
            return headers;
        }

        /// <summary>
        /// FileMode.Open throws when the file does not exist.
        /// </summary>
        protected static Stream GetLoadStream(string path)
        {
            return new FileStream(path, FileMode.Open);
        }

        /// <summary>
        /// FileMode.Create replaces an existing file, so saving to an occupied slot overwrites it.
        /// </summary>
        protected static Stream GetSaveStream(string path)
        {
            return new FileStream(path, FileMode.Create);
        }

        /// <summary>
        /// Gets the path of the save file for a certain slot.
        /// </summary>
        /// <param name="slot">The save slot.</param>
        /// <returns>The full path of the save file.</returns>
        string GetSaveSlotPath(int slot)
        {
            if(slot == SaveSlot.Autosave)
                return SaveDirectory + "/autosave.save";
            // Example: slot 3 gives "<save dir>/savegame3.save".
            return SaveDirectory + "/" + string.Format(SaveFileName, slot);
        }
        #endregion
    }
}
