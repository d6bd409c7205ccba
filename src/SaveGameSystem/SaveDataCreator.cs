using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SaveGameSystem
{
    /// <summary>
    /// Turns the registered objects, everything they reach and the registered types' static fields
    /// into save data by reflection.
    /// <para/>
    /// A member is saved as a value when Settings.IsSavedAsValue says so for its type (a struct that
    /// holds object references is saved as a boxed object instead, so that the references keep their
    /// identity), else as a reference to the data of the object it holds (0 for null). Objects are
    /// told apart by reference, so an object reached twice is saved once. Arrays and the framework's
    /// collections are saved through their elements, other objects through their fields.
    /// <para/>
    /// Not saved: fields marked [ExcludeFromSave] or [NonSerialized], fields whose visibility the
    /// declaring class's [SaveInstanceFields] (else Settings.DefaultVisibilities) leaves out,
    /// delegates and events, the types given to Settings.DontSaveType (and their subtypes), and
    /// engine objects (UnityEngine.Object), which belong to scenes and cannot be made by the restorer.
    /// </summary>
    public class SaveDataCreator : ISaveDataCreator
    {
        readonly List<object> _objects = new List<object>();
        readonly List<Type> _statics = new List<Type>();

        public SaveSettings Settings { get; set; }

        #region Registration

        public void ClearObjects()
        {
            _objects.Clear();
        }

        public void ClearStatics()
        {
            _statics.Clear();
        }

        public void AddObjectToSave(object target)
        {
            if (target != null && !_objects.Any(o => ReferenceEquals(o, target)))
                _objects.Add(target);
        }

        public void RemoveObjectFromSave(object target)
        {
            _objects.RemoveAll(o => ReferenceEquals(o, target));
        }

        public void AddStaticsToSave(Type type)
        {
            if (type != null && !_statics.Contains(type))
                _statics.Add(type);
        }

        public void RemoveStaticsFromSave(Type type)
        {
            _statics.Remove(type);
        }

        #endregion

        #region Creation

        public void CreateData(SaveGame save)
        {
            var pending = new Queue<KeyValuePair<object, ObjectSaveData>>();

            // The registered statics and objects get the first ids, in the order they were registered.
            var statics = _statics.Select(save.GetStaticSaveData).ToList();
            foreach (var target in _objects)
                GetReferenceId(save, target, pending);

            foreach (var data in statics)
                WriteStaticFields(save, data, pending);

            // Breadth first, so that long chains of objects do not run deep into the call stack.
            while (pending.Count > 0)
            {
                var next = pending.Dequeue();
                WriteObject(save, next.Key, next.Value, pending);
            }
        }

        void WriteStaticFields(SaveGame save, ObjectSaveData data, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            foreach (var field in SaveReflection.GetStaticFields(data.StoredObjectType))
            {
                if (IsFieldSaved(field))
                    WriteField(save, data, field.Name, field, field.GetValue(null), pending);
            }
        }

        void WriteObject(SaveGame save, object target, ObjectSaveData data, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            var type = target.GetType();

            var array = target as Array;
            if (array != null)
            {
                for (int dimension = 0; dimension < array.Rank; dimension++)
                    data.AddValue(SaveReflection.LengthNameOf(dimension, array.Rank), array.GetLength(dimension));
                // Enumeration runs over every dimension in row-major order, which gives the flat index.
                int index = 0;
                foreach (var item in array)
                    WriteElement(save, data, SaveReflection.ElementName(index++), item, pending);
                return;
            }

            var kind = SaveReflection.GetCollectionKind(type);
            var asCollection = kind != SaveReflection.CollectionKind.None && SaveReflection.CanRefill(target, kind);
            if (asCollection)
                WriteElements(save, data, target, kind, pending);

            foreach (var pair in SaveReflection.GetInstanceFields(type))
            {
                var field = pair.Value;
                if (asCollection && SaveReflection.IsFrameworkCollectionType(field.DeclaringType))
                    continue;
                if (IsFieldSaved(field) && SaveReflection.IsVisibilitySaved(field, Settings.DefaultVisibilities))
                    WriteField(save, data, pair.Key, field, field.GetValue(target), pending);
            }
        }

        void WriteElements(SaveGame save, ObjectSaveData data, object collection, SaveReflection.CollectionKind kind, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            int index = 0;
            if (kind == SaveReflection.CollectionKind.Dictionary)
            {
                var entries = ((IDictionary) collection).GetEnumerator();
                var pairs = new List<DictionaryEntry>();
                while (entries.MoveNext())
                    pairs.Add(entries.Entry);
                data.AddValue(SaveReflection.CountName, pairs.Count);
                foreach (var entry in pairs)
                {
                    WriteElement(save, data, SaveReflection.KeyName(index), entry.Key, pending);
                    WriteElement(save, data, SaveReflection.ItemValueName(index), entry.Value, pending);
                    index++;
                }
                return;
            }

            var items = ((IEnumerable) collection).Cast<object>().ToList();
            data.AddValue(SaveReflection.CountName, items.Count);
            foreach (var item in items)
                WriteElement(save, data, SaveReflection.ElementName(index++), item, pending);
        }

        void WriteField(SaveGame save, ObjectSaveData data, string name, FieldInfo field, object value, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            if (value == null)
            {
                if (Settings.IsSavedAsValue(field.FieldType))
                    data.AddValue(name, null);
                else
                    data.AddReference(name, 0);
                return;
            }
            // A field declared as object or an interface may hold something that is not saved.
            if (IsTypeSkipped(value.GetType()))
                return;
            WriteElement(save, data, name, value, pending);
        }

        void WriteElement(SaveGame save, ObjectSaveData data, string name, object value, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            if (value != null && IsSavedAsValue(value.GetType()))
                data.AddValue(name, value);
            else
                data.AddReference(name, GetReferenceId(save, value, pending));
        }

        /// <summary>
        /// Gets the id of an object's data, adding the data (and queueing the object to be written)
        /// the first time the object is met. Null and skipped objects give 0.
        /// </summary>
        int GetReferenceId(SaveGame save, object target, Queue<KeyValuePair<object, ObjectSaveData>> pending)
        {
            if (target == null || IsTypeSkipped(target.GetType()))
                return 0;
            if (save.SaveDataExists(target))
                return save.GetSaveData(target).Id;
            var data = save.GetSaveData(target);
            pending.Enqueue(new KeyValuePair<object, ObjectSaveData>(target, data));
            return data.Id;
        }

        #endregion

        #region Rules

        bool IsSavedAsValue(Type type)
        {
            return Settings.IsSavedAsValue(type) && !(type.IsValueType && SaveReflection.ContainsReferences(type));
        }

        bool IsFieldSaved(FieldInfo field)
        {
            return !field.IsDefined(typeof (NonSerializedAttribute), false)
                   && !field.IsDefined(typeof (ExcludeFromSaveAttribute), false)
                   && !IsTypeSkipped(field.FieldType);
        }

        bool IsTypeSkipped(Type type)
        {
            if (type.IsPointer || type == typeof (Pointer) || typeof (Delegate).IsAssignableFrom(type)
                || typeof (UnityEngine.Object).IsAssignableFrom(type))
                return true;
            foreach (var notSaved in Settings.NotSavedTypes)
            {
                if (notSaved.IsAssignableFrom(type))
                    return true;
            }
            return false;
        }

        #endregion
    }
}
