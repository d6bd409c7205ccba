using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Keeps the objects and the types whose statics are saved, and turns them into save data.
    /// </summary>
    public interface ISaveDataCreator
    {
        SaveSettings Settings { get; set; }

        /// <summary>Adds the data of every registered object, every object they reach and every
        /// registered type's statics to the save.</summary>
        void CreateData(SaveGame save);

        void ClearObjects();
        void ClearStatics();

        void AddObjectToSave(object target);
        void RemoveObjectFromSave(object target);

        void AddStaticsToSave(Type type);
        void RemoveStaticsFromSave(Type type);
    }
}
