/*
 * Static entry point of the save system. It holds the current settings, slot manager, writer, data
 * creator, data restorer and header factory, and static construction installs the default
 * implementations. A save builds a header and a SaveGame, lets DataCreator fill it and writes it
 * to the manager's slot stream. A load reads the slot, clears the registered objects and lets
 * DataRestorer rebuild the state. Each path raises started, finished or failed events, and when
 * exceptions are disabled it returns false or null instead of throwing.
 */
using System;
using SaveGameSystem.Json;
using UnityEngine;

namespace SaveGameSystem {
    public static class SaveSystem {
        public delegate void SaveSystemEventHandler(SaveGame save);

        public static event SaveSystemEventHandler SaveStarted;
        public static event SaveSystemEventHandler SaveFailed;
        public static event SaveSystemEventHandler SaveFinished;
        public static event SaveSystemEventHandler LoadStarted;
        public static event SaveSystemEventHandler LoadFailed;
        public static event SaveSystemEventHandler LoadFinished;

        public static SaveSettings Settings { get; set; }

        public static ISaveManager Manager { get; set; }

        /// <summary>
        /// The setter copies the Settings current at assignment time into the writer. Settings
        /// assigned later are not passed on.
        /// </summary>
        public static ISaveWriter Writer
        {
            get { return _writer; }
            set { 
                _writer = value;
                _writer.Settings = Settings;
            }
        }

        public static ISaveDataCreator DataCreator
        {
            get { return _dataCreator; }
            set 
            { 
                _dataCreator = value;
                _dataCreator.Settings = Settings;
            }
        }

        public static ISaveDataRestorer DataRestorer
        {
            get { return _dataRestorer; }
            set { _dataRestorer = value;
                _dataRestorer.Settings = Settings;
            }
        }
        
        public static IHeaderFactory HeaderFactory { get; set;}

        /// <summary>
        /// Reads and writes the flag on whatever Settings currently holds.
        /// </summary>
        public static bool ExceptionsEnabled { get { return Settings.ExceptionsEnabled; } set { Settings.ExceptionsEnabled = value; } }

        static ISaveDataRestorer _dataRestorer;
        static ISaveWriter _writer;
        static ISaveDataCreator _dataCreator;

        /// <summary>
        /// Static Constructor.
        /// </summary>
        static SaveSystem()
        {
            // Default objects.
            Settings = new SaveSettings();
            // Settings is assigned first because the Writer, DataCreator and DataRestorer setters
            // below copy it into their targets.
            Manager = new SaveManager();
            Writer = new JsonSaveWriter();
            DataCreator = new SaveDataCreator
            {
                Settings = Settings
            };
            DataRestorer = new SaveDataRestorer();
            HeaderFactory = new HeaderFactory();
        }

        public static bool SaveGameToSlot(int slot, string description = null)
        {
            Debug.Log("Saving game " + description + " to slot " + slot);

            // SaveStarted receives the SaveGame before any data is created in it.
            var save = new SaveGame(HeaderFactory.GetHeaderInstance(description));
            InvokeIfNotNull(SaveStarted, save);

            try
            {
                DataCreator.CreateData(save);
                // The using block disposes the stream even when WriteSave throws.
                using (var stream = Manager.GetSaveStream(slot))
                    Writer.WriteSave(save, stream);
                InvokeIfNotNull(SaveFinished, save);
                Debug.Log("Save finished!");
                return true;
            } catch(Exception e)
            {
                Debug.LogWarning("Saving failed: " + e.Message);
                
                InvokeIfNotNull(SaveFailed, save);
                if (ExceptionsEnabled)
                    throw;
            }

            return false;
        }

        public static SaveGame RestoreGameFromSlot(int slot)
        {
            SaveGame save;
            try
            {
                // A read failure raises no load event, because LoadStarted has not been raised
                // yet.
                using (var stream = Manager.GetLoadStream(slot))
                    save = Writer.ReadSave(stream);
            }
            catch (Exception)
            {
                if (ExceptionsEnabled)
                    throw;
                return null;
            }
                

            // Registered objects are cleared only after the file was read successfully, so a
            // failed read leaves the current registrations in place.
            DataCreator.ClearObjects();

            try
            {
                // LoadStarted is raised inside the try, so an exception from one of its handlers
                // also leads to LoadFailed.
                InvokeIfNotNull(LoadStarted, save);
                DataRestorer.RestoreSave(save);
            }
            catch (Exception)
            {
                InvokeIfNotNull(LoadFailed, save);
                if (ExceptionsEnabled)
                    throw;
                return null;
            }

            InvokeIfNotNull(LoadFinished, save);
            return save;
        }

        public static void UnregisterAll()
        {
            DataCreator.ClearObjects();
            DataCreator.ClearStatics();
        }

        public static void UnregisterAllObjects()
        {
            DataCreator.ClearObjects();
        }

        public static void UnregisterAllStatics()
        {
            DataCreator.ClearStatics();
        }

        /// <summary>
        /// These registration methods forward to the current DataCreator, so they affect the set
        /// that the next SaveGameToSlot call saves.
        /// </summary>
        public static void RegisterObjectForSaving(object target)
        {
            DataCreator.AddObjectToSave(target);
        }

        public static void RegisterStaticsForSaving(Type type)
        {
            DataCreator.AddStaticsToSave(type);
        }

        public static void UnregisterObjectFromSaving(object target)
        {
            DataCreator.RemoveObjectFromSave(target);
        }

        public static void UnregisterStaticsFromSaving(Type type)
        {
            DataCreator.RemoveStaticsFromSave(type);
        }

        /// <summary>
        /// An event with no subscribers is null, so it is checked before invoking.
        /// </summary>
        static void InvokeIfNotNull(SaveSystemEventHandler ev, SaveGame save)
        {
            if (ev != null)
                ev(save);
        }
    }
}
