/*
 * Restores a save in fixed passes over its data. First, objects already held by static readonly
 * fields are adopted. Next, every other object is created and registered under its id. Boxed
 * structs are then filled deepest first, followed by arrays and other objects, then static fields,
 * and finally collections. Resolve turns reference ids into registered instances, ConvertValue
 * adapts numbers and enums whose field type changed, and SetField checks the type and either
 * throws or logs according to Settings.ExceptionsEnabled. Because creating and filling are
 * separate passes, a reference can point to any object of the save, including one that points
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SaveGameSystem
{
    /// <summary>
    /// Rebuilds the objects of a save game by reflection.
    /// <para/>
    /// Each object is first created: by the factory method registered for its type in Settings,
    /// else by its parameterless constructor (public or not), else as an uninitialized object; an
    /// array with its saved lengths. It is registered with the save under its id. Then the saved
    /// values and references are set on it, and collections are refilled with their elements.
    /// Fields that were not saved keep what the constructor gave them. Static data sets the static
    /// fields of its type; a static readonly field keeps its own object, which is filled with the
    /// saved state.
    /// </summary>
    public class SaveDataRestorer : ISaveDataRestorer
    {
        /// <summary>
        /// Must be set before RestoreSave, which reads factory methods and ExceptionsEnabled from
        /// it.
        /// </summary>
        public SaveSettings Settings { get; set; }

        public void RestoreSave(SaveGame save)
        {
            // Listed once so that each of the later passes walks the same sequence.
            var data = save.Data.ToList();

            // Objects held by static readonly fields cannot be replaced: they are restored in place.
            var adopted = new Dictionary<int, object>();
            // Runs before creation so that an adopted id is not also constructed as a second,
            // unconnected object.
            foreach (var staticData in data.Where(d => d.IsStaticData))
                AdoptReadonlyStatics(save, staticData, adopted);

            foreach (var objectData in data.Where(d => !d.IsStaticData))
            {
                object target;
                // An adopted object keeps its identity, so the readonly field and every reference
                // to its id end up sharing one instance.
                if (!adopted.TryGetValue(objectData.Id, out target))
                    target = CreateObject(objectData);
                // Every object is registered before any field is set, so Resolve finds each target
                // whatever the order of the data, cycles included.
                save.RegisterRestoredObject(objectData, target);
            }

            // Boxed structs first, the most deeply nested (highest id) first: an object that holds a
            // struct gets a copy of it, so the struct has to be complete before it is copied.
            var boxes = data.Where(d => !d.IsStaticData && d.StoredObjectType.IsValueType).OrderByDescending(d => d.Id);
            // For example, with struct data id 7 holding struct data id 9, box 9 is filled first,
            // so the copy that 7 receives is already complete.
            foreach (var objectData in boxes)
                RestoreFields(save, objectData, save.GetRestoredObject(objectData));

            // Class objects come after the structs, so a struct-typed field receives a copy of a
            // box that is already complete.
            foreach (var objectData in data.Where(d => !d.IsStaticData && !d.StoredObjectType.IsValueType))
            {
                var target = save.GetRestoredObject(objectData);
                var array = target as Array;
                // Arrays hold only lengths and elements, so they are filled by index rather than
                // by field name.
                if (array != null)
                    RestoreArray(save, objectData, array);
                else
                    RestoreFields(save, objectData, target);
            }

            // Run after the objects are filled; readonly fields are skipped here because their
            // objects were adopted and filled in place.
            foreach (var staticData in data.Where(d => d.IsStaticData))
                RestoreStaticFields(save, staticData);

            // Collections last, so that keys whose hash depends on their fields are complete.
            foreach (var objectData in data.Where(d => !d.IsStaticData && d.GetValueElement(SaveReflection.CountName) != null).OrderByDescending(d => d.Id))
                RestoreElements(save, objectData, save.GetRestoredObject(objectData));
        }

        #region Creation

        object CreateObject(ObjectSaveData data)
        {
            var type = data.StoredObjectType;

            var factory = Settings.GetFactoryMethod(type);
            // A registered factory takes precedence over every other way of creating an object,
            // arrays and structs included.
            if (factory != null)
                return factory();

            if (type.IsArray)
            {
                var rank = type.GetArrayRank();
                var lengths = new int[rank];
                for (int dimension = 0; dimension < rank; dimension++)
                {
                    // For example, an int[2,3] was saved with "[Length0]" = 2 and "[Length1]" = 3,
                    // which gives Array.CreateInstance(int, {2, 3}); a missing length gives 0.
                    var length = data.GetValueElement(SaveReflection.LengthNameOf(dimension, rank));
                    lengths[dimension] = length == null ? 0 : Convert.ToInt32(length.Value, CultureInfo.InvariantCulture);
                }
                return Array.CreateInstance(type.GetElementType(), lengths);
            }

            if (type.IsValueType)
                return Activator.CreateInstance(type);

            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null && !type.IsAbstract)
                return constructor.Invoke(null);

            // Runs no constructor, so any field that was not saved stays zero or null instead of
            // taking a constructor value.
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        void AdoptReadonlyStatics(SaveGame save, ObjectSaveData staticData, Dictionary<int, object> adopted)
        {
            // Static field names are unique within their declaring type, so they serve as keys
            // here.
            var fields = SaveReflection.GetStaticFields(staticData.StoredObjectType).ToDictionary(f => f.Name);
            foreach (var reference in staticData.ReferenceElements)
            {
                FieldInfo field;
                // Only a positive reference to a readonly field that still exists can be adopted;
                // an id of 0 stands for null.
                if (reference.TargedId <= 0 || !fields.TryGetValue(reference.Name, out field) || !field.IsInitOnly)
                    continue;
                var current = field.GetValue(null);
                var targetData = save.GetDataById(reference.TargedId);
                // Requires an exact type match rather than assignability, because the data is
                // filled with the fields of its stored type. The first field to claim an id wins.
                if (current == null || targetData == null || targetData.IsStaticData || current.GetType() != targetData.StoredObjectType
                    || current.GetType().IsValueType || adopted.ContainsKey(reference.TargedId))
                    continue;
                var array = current as Array;
                // An array's size cannot change, so it is adopted only when its lengths equal the
                // saved ones.
                if (array != null && !SameLengths(array, targetData))
                    continue;
                adopted.Add(reference.TargedId, current);
            }
        }

        static bool SameLengths(Array array, ObjectSaveData data)
        {
            for (int dimension = 0; dimension < array.Rank; dimension++)
            {
                var length = data.GetValueElement(SaveReflection.LengthNameOf(dimension, array.Rank));
                // A missing length counts as different, so such an array is created anew.
                if (length == null || Convert.ToInt32(length.Value, CultureInfo.InvariantCulture) != array.GetLength(dimension))
                    return false;
            }
            return true;
        }

        #endregion

        #region Restoring Members

        void RestoreFields(SaveGame save, ObjectSaveData data, object target)
        {
            var fields = SaveReflection.GetInstanceFieldMap(data.StoredObjectType);
            foreach (var value in data.ValueElements)
            {
                FieldInfo field;
                // Names starting with "[" belong to RestoreElements; names that match no current
                // field are ignored.
                if (!SaveReflection.IsElementName(value.Name) && fields.TryGetValue(value.Name, out field))
                    SetField(field, target, ConvertValue(value.Value, field.FieldType), data.Id);
            }
            foreach (var reference in data.ReferenceElements)
            {
                FieldInfo field;
                if (!SaveReflection.IsElementName(reference.Name) && fields.TryGetValue(reference.Name, out field))
                    SetField(field, target, Resolve(save, reference.TargedId), reference.TargedId);
            }
        }

        void RestoreStaticFields(SaveGame save, ObjectSaveData data)
        {
            var fields = SaveReflection.GetStaticFields(data.StoredObjectType).ToDictionary(f => f.Name);
            foreach (var value in data.ValueElements)
            {
                FieldInfo field;
                // Static values are looked up by plain field name, since only the type's own
                // declared fields are saved.
                if (fields.TryGetValue(value.Name, out field) && !field.IsInitOnly)
                    SetField(field, null, ConvertValue(value.Value, field.FieldType), data.Id);
            }
            foreach (var reference in data.ReferenceElements)
            {
                FieldInfo field;
                // A readonly field's object was restored in place (see AdoptReadonlyStatics).
                if (fields.TryGetValue(reference.Name, out field) && !field.IsInitOnly)
                    SetField(field, null, Resolve(save, reference.TargedId), reference.TargedId);
            }
        }

        void RestoreArray(SaveGame save, ObjectSaveData data, Array array)
        {
            var elementType = array.GetType().GetElementType();
            foreach (var value in data.ValueElements)
            {
                int index;
                bool isKey;
                // Count and length names fail to parse and are skipped, and "[i]" gives the flat
                // row-major index.
                if (SaveReflection.TryParseElementName(value.Name, out index, out isKey))
                    array.SetValue(ConvertValue(value.Value, elementType), GetIndices(array, index));
            }
            foreach (var reference in data.ReferenceElements)
            {
                int index;
                bool isKey;
                if (SaveReflection.TryParseElementName(reference.Name, out index, out isKey))
                    array.SetValue(Resolve(save, reference.TargedId), GetIndices(array, index));
            }
        }

        static int[] GetIndices(Array array, int flatIndex)
        {
            var indices = new int[array.Rank];
            // Works from the last dimension inward. For example, in a 2x3 array, flat index 4
            // gives 4 % 3 = 1 with flat becoming 1, then 1 % 2 = 1, so the result is [1, 1].
            for (int dimension = array.Rank - 1; dimension >= 0; dimension--)
            {
                var length = array.GetLength(dimension);
                indices[dimension] = flatIndex % length;
                flatIndex /= length;
            }
            return indices;
        }

        void RestoreElements(SaveGame save, ObjectSaveData data, object collection)
        {
            var kind = SaveReflection.GetCollectionKind(collection.GetType());
            if (kind == SaveReflection.CollectionKind.None)
                return;

            // Never null here, because RestoreSave only passes data that holds a count.
            var count = Convert.ToInt32(data.GetValueElement(SaveReflection.CountName).Value, CultureInfo.InvariantCulture);
            // Any entry that the data lacks stays null in these arrays.
            var keys = new object[count];
            var items = new object[count];
            foreach (var value in data.ValueElements)
                PutElement(value.Name, value.Value, keys, items);
            foreach (var reference in data.ReferenceElements)
                PutElement(reference.Name, Resolve(save, reference.TargedId), keys, items);

            SaveReflection.Refill(collection, kind, keys, items);
        }

        static void PutElement(string name, object value, object[] keys, object[] items)
        {
            int index;
            bool isKey;
            // Indices beyond the saved count are dropped; NumberStyles.None already rules out
            // negative ones.
            if (!SaveReflection.TryParseElementName(name, out index, out isKey) || index >= items.Length)
                return;
            if (isKey)
                keys[index] = value;
            else
                items[index] = value;
        }

        object Resolve(SaveGame save, int id)
        {
            // Zero is the id of null; every other id must be registered by now.
            return id == 0 ? null : save.GetRestoredObject(id);
        }

        void SetField(FieldInfo field, object target, object value, int id)
        {
            // The id is carried only to report which saved object did not fit.
            if (value != null && !field.FieldType.IsInstanceOfType(value))
            {
                if (Settings.ExceptionsEnabled)
                    throw new ObjectTypeMismatchException(field.FieldType, value.GetType(), id);
                // When exceptions are off, the field keeps the value it had before.
                Debug.LogWarning("Save: " + field.DeclaringType.Name + "." + field.Name + " cannot hold a " + value.GetType().Name + "; left as it is.");
                return;
            }
            field.SetValue(target, value);
        }

        /// <summary>
        /// Converts a saved value to a field's type when the field's type has changed since the save
        /// (a number to another number or an enum); other values are returned as they are.
        /// </summary>
        static object ConvertValue(object value, Type type)
        {
            // For example, a saved int 3 going into a long field becomes 3L. A saved 2 going into
            // an enum with a byte underlying type is changed to byte and then made into that enum.
            if (value == null || type.IsInstanceOfType(value))
                return value;
            // A Nullable field converts to its underlying type; the boxed result fits the Nullable
            // field.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target.IsEnum && value is IConvertible)
                    return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                // Because && binds tighter than ||, an enum value goes only to a primitive type,
                // while any other IConvertible value goes to any IConvertible type.
                if (value is IConvertible && typeof (IConvertible).IsAssignableFrom(target) && !(value is Enum) || value is Enum && target.IsPrimitive)
                    return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Left unconverted: SetField reports the mismatch.
            }
            // Values that cannot be converted come back unchanged, so SetField reports the
            // mismatch.
            return value;
        }

        #endregion
    }
}
