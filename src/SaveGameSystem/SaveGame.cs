using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SaveGameSystem
{
    /// <summary>
    /// A container class for save and load objects.
    /// </summary>
    [Serializable]
    public class SaveGame : ISerializable
    {
        /// <summary>
        /// These keys name the two entries written by GetObjectData and read back by the
        /// deserialization constructor; both sides must use the same strings.
        /// </summary>
        private const string HeaderKey = "Header";
        private const string DataKey = "Data";

        /// <summary>Maps static data objects to their type</summary>
        [NonSerialized] private readonly Dictionary<Type, ObjectSaveData> _staticMap = new Dictionary<Type, ObjectSaveData>();

        /// <summary>A map between involved objects and their save data.</summary>
        /// <remarks>Keyed by reference: two distinct objects that are Equals (or two boxes of equal
        /// structs) are two objects of the save.</remarks>
        [NonSerialized]
        private readonly Dictionary<object, ObjectSaveData> _dataMap = new Dictionary<object, ObjectSaveData>(ReferenceEqualityComparer.Instance);

        /// <summary>Maps Ids to restored objects.</summary>
        [NonSerialized] private readonly Dictionary<int, object> _objectMap = new Dictionary<int, object>();

        /// <summary>A list of all data objects in this save game.</summary>
        private readonly List<ObjectSaveData> _data = new List<ObjectSaveData>();

        /// <summary>
        /// Static switch read by GetRestoredObject and GetReferencedObject, separate from
        /// SaveSettings.ExceptionsEnabled.
        /// </summary>
        public static bool ExceptionsEnabled = true;

        public SaveGame()
        {
            Header = new SaveHeader();
        }

        public SaveGame(SaveHeader header)
        {
            Header = header;
        }

        /// <summary>
        /// Runs when deserialized: only the header and the data list come back, so the three maps
        /// start empty and are refilled through RegisterRestoredObject.
        /// </summary>
        protected SaveGame(SerializationInfo info, StreamingContext context)
        {
            Header = info.GetValue(HeaderKey, typeof (SaveHeader)) as SaveHeader;
            _data = info.GetValue(DataKey, typeof (List<ObjectSaveData>)) as List<ObjectSaveData>;
        }

        #region Properties

        public DateTime Timestamp
        {
            get { return Header.TimeStamp; }
        }

        public string Description
        {
            get { return Header.Description; }
        }

        public SaveHeader Header { get; private set; }

        /// <summary>
        /// Gets all object data stored in this save game.
        /// </summary>
        public IEnumerable<ObjectSaveData> Data
        {
            get { return _data; }
        }

        private int NextId
        {
            // Ids are one-based, so the first object gets 1 and 0 stays free to stand for a null
            // reference.
            get { return _data.Count + 1; }
        }

        #endregion

        #region Save-Creation Methods

        /// <summary>
        /// Checks whether an object is already being saved.
        /// </summary>
        /// <param name="o">The object to be looked for.</param>
        /// <returns>True if the object is registered, else false.</returns>
        public bool SaveDataExists(object o)
        {
            return _dataMap.ContainsKey(o);
        }
        
        /// <summary>
        /// Checks whether a type's static values are being saved.
        /// </summary>
        public bool SaveDataExists(Type type)
        {
            return _staticMap.ContainsKey(type);
        }

        /// <summary>
        /// Gets the save data object for static values of a certain Type.
        /// </summary>
        /// <param name="type">The type to get the data for.</param>
        /// <returns>The object's data.</returns>
        public ObjectSaveData GetStaticSaveData(Type type)
        {
            // Return existin data object.
            if(_staticMap.ContainsKey(type))
                return _staticMap[type];

            // Create and return new data object.
            var data = new ObjectSaveData(type, NextId, true);
            // The map entry and the list append go together so that NextId stays equal to the list
            // position for the next object.
            _staticMap.Add(type, data);
            _data.Add(data);
            return data;
        }

        /// <summary>
        /// Gets the save data object for a certain object.
        /// </summary>
        /// <param name="target">The object to get the data for.</param>
        /// <returns>The object's data.</returns>
        public ObjectSaveData GetSaveData(object target)
        {
            // Return existin data object.
            if(_dataMap.ContainsKey(target))
                return _dataMap[target];

            // Create and returnnew data object.
            var data = new ObjectSaveData(target, NextId);
            _dataMap.Add(target, data);
            _data.Add(data);
            return data;
        }

        #endregion

        #region Restore-Related Methods

        /// <summary>
        /// Registers a restored data object and the object they have been restored to.
        /// </summary>
        /// <param name="data">The data object.</param>
        /// <param name="target">The object they have been restored to.</param>
        public void RegisterRestoredObject(ObjectSaveData data, object target)
        {
            if (target != null)
            {
                // Dictionary.Add throws if the same id or the same target is registered twice.
                _objectMap.Add(data.Id, target);
                _dataMap.Add(target, data);
            }
        }

        /// <summary>
        /// Gets the restored object's instance for a certain id.
        /// </summary>
        /// <param name="id">The id of the object referenced in the save game.</param>
        /// <returns>The restored object.</returns>
        public object GetRestoredObject(int id)
        {
            // return object instance.
            if(_objectMap.ContainsKey(id))
                return _objectMap[id];

            // exception if enabled.
            if(ExceptionsEnabled)
                throw new ObjectNotFoundException(id);

            // else return null.
            return null;
        }

        /// <summary>
        /// Gets the restored object used in a certain data object.
        /// </summary>
        /// <param name="data">The data object to get the object for.</param>
        /// <returns>The restored object.</returns>
        public object GetRestoredObject(ObjectSaveData data)
        {
            return GetRestoredObject(data.Id);
        }

        /// <summary>
        /// Gets the restored object for a certain id.
        /// <para/>
        /// Same as GetRestoredObject is most cases.
        /// Can be used if the desired object is known to be of a certain type.
        /// </summary>
        /// <typeparam name="T">The desired type.</typeparam>
        /// <param name="id">The id of the object.</param>
        /// <returns>The restored object.</returns>
        public T GetReferencedObject<T>(int id)
        {
            var target = GetRestoredObject(id);
            // With exceptions off a mismatch falls through to the cast, which still throws for a
            // wrong non-null type; a null target becomes default(T) for reference types.
            if(ExceptionsEnabled && !(target is T))
                throw new ObjectTypeMismatchException(typeof (T), target.GetType(), id);

            return (T) target;
        }

        #endregion

        #region Construction Methods

        /// <summary>
        /// Gets the object data for a certain id.
        /// </summary>
        /// <param name="id">The id to get the data for.</param>
        /// <returns>The data object.</returns>
        public ObjectSaveData GetDataById(int id)
        {
            // By convention Id's are one-based.
            
            if(id > 0)
                return _data[id - 1];
            
            // There is no instance for the null-id, return null.
            return null;
        }

        /// <summary>
        /// Adds a data object to this save.
        /// </summary>
        /// <param name="data">The data object to add.</param>
        public void AddObjectData(ObjectSaveData data)
        {
            // Appends without assigning an Id, so callers must add data in ascending Id order to
            // keep GetDataById correct.
            _data.Add(data);
        }

        /// <summary>
        /// Gets all objects of a certain Type.
        /// </summary>
        /// <typeparam name="T">The type to get the objects for.</typeparam>
        /// <returns>A list of all restored objects of the given type.</returns>
        public IEnumerable<T> GetObjects<T>()
        {
            return _objectMap.Values.OfType<T>();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds a map of object id / object data assignments.
        /// </summary>
        /// <returns>The map.</returns>
        private Dictionary<int, ObjectSaveData> CreateIdToDataMap()
        {
            var map = new Dictionary<int, ObjectSaveData>();
            foreach (var data in _data)
                map.Add(data.Id, data);

            return map;
        }

        /// <summary>
        /// Resets the data structure used to save / restore.
        /// </summary>
        public void ResetMaps()
        {
            _objectMap.Clear();
            _staticMap.Clear();
            _dataMap.Clear();
        }

        #endregion

        #region Implementation of ISerializable

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(HeaderKey, Header);
            info.AddValue(DataKey, _data);
        }

        #endregion

        #region Debug/Test Methods

        public void TEST_Print()
        {
            Console.WriteLine("SaveGame  @ " + Timestamp);
            foreach (var data in _data)
            {
                data.TEST_Print();
                Console.WriteLine(" - - - - -  - - - - - - - - - - ");
            }
        }

        public void TEST_CompareEqual(SaveGame other)
        {

        }

        public struct ReferenceError
        {
            public ReferenceErrorType Type;
            public string ReferenceName;
            public int ReferencedId;
        }

        public enum ReferenceErrorType
        {
            TargetNotFound,
            TargetIsStatic
        }

        public IList<ReferenceError> TEST_GetReferenceErrors()
        {
            var errors = new List<ReferenceError>();
            var map = CreateIdToDataMap();
            foreach (var data in _data)
            {
                foreach (var reference in data.ReferenceElements)
                {
                    if (!map.ContainsKey(reference.TargedId))
                    {
                        // Type is left at its default value, TargetNotFound.
                        errors.Add(new ReferenceError()
                            {
                                ReferenceName = reference.Name,
                                ReferencedId = reference.TargedId
                            });
                    }
                    else
                    {
                        var target = map[reference.TargedId];
                        if(target.IsStaticData)
                            errors.Add(new ReferenceError()
                            {
                                Type = ReferenceErrorType.TargetIsStatic,
                                ReferenceName = reference.Name,
                                ReferencedId = reference.TargedId
                            });
                    }
                }
            }
            return errors;
        }

        #endregion
    }
}
