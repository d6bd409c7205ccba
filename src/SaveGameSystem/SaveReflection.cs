using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SaveGameSystem
{
    /// <summary>
    /// The reflection rules that SaveDataCreator and SaveDataRestorer share: which fields a type has
    /// and under which names they are saved, and how framework collections are saved through their
    /// elements.
    /// </summary>
    internal static class SaveReflection
    {
        /// <summary>How a framework collection is refilled when it is restored.</summary>
        internal enum CollectionKind
        {
            /// <summary>Not a collection: saved through its fields.</summary>
            None,
            /// <summary>IDictionary: pairs saved as "[i].Key" / "[i].Value", refilled with Add(key, value).</summary>
            Dictionary,
            /// <summary>IList: elements saved as "[i]", refilled with Add.</summary>
            List,
            /// <summary>ICollection&lt;T&gt; (HashSet, LinkedList, SortedSet...): refilled with its Add.</summary>
            Collection,
            /// <summary>Queue&lt;T&gt;: refilled with Enqueue in saved order.</summary>
            Queue,
            /// <summary>Stack&lt;T&gt;: enumerated from the top, refilled with Push in reverse.</summary>
            Stack
        }

        /// <summary>Name of the value that holds a collection's element count; its presence marks a
        /// collection saved through its elements.</summary>
        internal const string CountName = "[Count]";

        /// <summary>Name of the value that holds a one-dimensional array's length.</summary>
        internal const string LengthName = "[Length]";

        const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const BindingFlags StaticFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly ConcurrentDictionary<Type, KeyValuePair<string, FieldInfo>[]> InstanceFields = new ConcurrentDictionary<Type, KeyValuePair<string, FieldInfo>[]>();
        static readonly ConcurrentDictionary<Type, Dictionary<string, FieldInfo>> InstanceFieldMaps = new ConcurrentDictionary<Type, Dictionary<string, FieldInfo>>();
        static readonly ConcurrentDictionary<Type, bool> ReferenceHolders = new ConcurrentDictionary<Type, bool>();

        #region Fields

        /// <summary>
        /// Every instance field of a type and its base types, most derived first, with the name it is
        /// saved under: the field's name, or "DeclaringType.name" when a more derived type already
        /// uses that name.
        /// </summary>
        internal static KeyValuePair<string, FieldInfo>[] GetInstanceFields(Type type)
        {
            return InstanceFields.GetOrAdd(type, t =>
            {
                var fields = new List<KeyValuePair<string, FieldInfo>>();
                var used = new HashSet<string>();
                for (var current = t; current != null; current = current.BaseType)
                {
                    foreach (var field in current.GetFields(InstanceFlags))
                    {
                        var name = field.Name;
                        if (!used.Add(name))
                        {
                            name = current.Name + "." + field.Name;
                            used.Add(name);
                        }
                        fields.Add(new KeyValuePair<string, FieldInfo>(name, field));
                    }
                }
                return fields.ToArray();
            });
        }

        /// <summary>The instance fields of a type by their saved names.</summary>
        internal static Dictionary<string, FieldInfo> GetInstanceFieldMap(Type type)
        {
            return InstanceFieldMaps.GetOrAdd(type, t => GetInstanceFields(t).ToDictionary(p => p.Key, p => p.Value));
        }

        /// <summary>The static fields that a type itself declares, constants left out.</summary>
        internal static IEnumerable<FieldInfo> GetStaticFields(Type type)
        {
            return type.GetFields(StaticFlags).Where(f => !f.IsLiteral);
        }

        /// <summary>The visibility flag of a field.</summary>
        internal static Visibilities GetVisibility(FieldInfo field)
        {
            if (field.IsPublic)
                return Visibilities.Public;
            if (field.IsFamilyOrAssembly)
                return Visibilities.ProtectedInternal;
            if (field.IsAssembly)
                return Visibilities.Internal;
            if (field.IsFamily)
                return Visibilities.Protected;
            if (field.IsFamilyAndAssembly)
                return Visibilities.PrivateProtected;
            return Visibilities.Private;
        }

        /// <summary>
        /// Whether a field's visibility is among those saved: the declaring class's
        /// [SaveInstanceFields] when it has one, else the default.
        /// </summary>
        internal static bool IsVisibilitySaved(FieldInfo field, Visibilities defaultVisibilities)
        {
            var visibilities = defaultVisibilities;
            var attribute = (SaveInstanceFieldsAttribute) Attribute.GetCustomAttribute(field.DeclaringType, typeof (SaveInstanceFieldsAttribute), false);
            if (!field.IsStatic && attribute != null)
                visibilities = attribute.Visibilities;
            return (visibilities & GetVisibility(field)) != 0;
        }

        /// <summary>
        /// Whether a value type holds, at any depth, a field of a reference type other than string
        /// and Type: such a struct cannot be written inline and is saved as a boxed object instead.
        /// </summary>
        internal static bool ContainsReferences(Type valueType)
        {
            if (!valueType.IsValueType || valueType.IsPrimitive || valueType.IsEnum)
                return false;
            bool known;
            if (ReferenceHolders.TryGetValue(valueType, out known))
                return known;
            // Assume none while looking, which also ends the walk for self-referring generic structs.
            ReferenceHolders[valueType] = false;
            var result = false;
            foreach (var pair in GetInstanceFields(valueType))
            {
                var fieldType = pair.Value.FieldType;
                if (fieldType.IsValueType ? ContainsReferences(fieldType)
                    : fieldType != typeof (string) && !typeof (Type).IsAssignableFrom(fieldType))
                {
                    result = true;
                    break;
                }
            }
            ReferenceHolders[valueType] = result;
            return result;
        }

        #endregion

        #region Collections

        /// <summary>
        /// Whether fields of this declaring type belong to a framework collection's inner workings;
        /// they are not saved when the collection is saved through its elements.
        /// </summary>
        internal static bool IsFrameworkCollectionType(Type type)
        {
            var ns = type.Namespace;
            return ns != null && (ns == "System.Collections" || ns.StartsWith("System.Collections.", StringComparison.Ordinal));
        }

        /// <summary>
        /// How a type is saved as a collection. Only the framework's collections (and classes derived
        /// from them) are: their fields are implementation details that are not worth keeping.
        /// </summary>
        internal static CollectionKind GetCollectionKind(Type type)
        {
            if (type.IsArray)
                return CollectionKind.None;
            Type framework = null;
            for (var current = type; current != null; current = current.BaseType)
            {
                if (IsFrameworkCollectionType(current))
                {
                    framework = current;
                    break;
                }
            }
            if (framework == null)
                return CollectionKind.None;

            if (typeof (IDictionary).IsAssignableFrom(type))
                return CollectionKind.Dictionary;
            if (typeof (IList).IsAssignableFrom(type))
                return CollectionKind.List;
            if (GetGenericCollectionInterface(type) != null)
                return CollectionKind.Collection;
            for (var current = type; current != null; current = current.BaseType)
            {
                if (!current.IsGenericType)
                    continue;
                var definition = current.GetGenericTypeDefinition();
                if (definition == typeof (Queue<>))
                    return CollectionKind.Queue;
                if (definition == typeof (Stack<>))
                    return CollectionKind.Stack;
            }
            return CollectionKind.None;
        }

        /// <summary>
        /// Whether an instance of a collection type can be refilled: read-only and fixed-size
        /// collections are saved through their fields instead.
        /// </summary>
        internal static bool CanRefill(object collection, CollectionKind kind)
        {
            switch (kind)
            {
                case CollectionKind.Dictionary:
                    var dictionary = (IDictionary) collection;
                    return !dictionary.IsReadOnly && !dictionary.IsFixedSize;
                case CollectionKind.List:
                    var list = (IList) collection;
                    return !list.IsReadOnly && !list.IsFixedSize;
                case CollectionKind.Collection:
                    var property = GetGenericCollectionInterface(collection.GetType()).GetProperty("IsReadOnly");
                    return !(bool) property.GetValue(collection, null);
                case CollectionKind.Queue:
                case CollectionKind.Stack:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Empties a collection and fills it with the items in saved order.
        /// </summary>
        internal static void Refill(object collection, CollectionKind kind, IList<object> keys, IList<object> items)
        {
            switch (kind)
            {
                case CollectionKind.Dictionary:
                    var dictionary = (IDictionary) collection;
                    dictionary.Clear();
                    for (int i = 0; i < items.Count; i++)
                        dictionary.Add(keys[i], items[i]);
                    break;
                case CollectionKind.List:
                    var list = (IList) collection;
                    list.Clear();
                    foreach (var item in items)
                        list.Add(item);
                    break;
                case CollectionKind.Collection:
                    var collectionInterface = GetGenericCollectionInterface(collection.GetType());
                    collectionInterface.GetMethod("Clear").Invoke(collection, null);
                    var add = collectionInterface.GetMethod("Add");
                    foreach (var item in items)
                        add.Invoke(collection, new[] {item});
                    break;
                case CollectionKind.Queue:
                    collection.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(collection, null);
                    var enqueue = collection.GetType().GetMethod("Enqueue");
                    foreach (var item in items)
                        enqueue.Invoke(collection, new[] {item});
                    break;
                case CollectionKind.Stack:
                    collection.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(collection, null);
                    var push = collection.GetType().GetMethod("Push");
                    for (int i = items.Count - 1; i >= 0; i--)
                        push.Invoke(collection, new[] {items[i]});
                    break;
            }
        }

        static Type GetGenericCollectionInterface(Type type)
        {
            return type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof (ICollection<>));
        }

        #endregion

        #region Element Names

        internal static string ElementName(int index)
        {
            return "[" + index.ToString(CultureInfo.InvariantCulture) + "]";
        }

        internal static string KeyName(int index)
        {
            return ElementName(index) + ".Key";
        }

        internal static string ItemValueName(int index)
        {
            return ElementName(index) + ".Value";
        }

        internal static string LengthNameOf(int dimension, int rank)
        {
            return rank == 1 ? LengthName : "[Length" + dimension.ToString(CultureInfo.InvariantCulture) + "]";
        }

        /// <summary>
        /// Reads an element name: "[3]" gives index 3 and isKey false, "[3].Key" gives isKey true.
        /// Returns false for a field name or a count / length.
        /// </summary>
        internal static bool TryParseElementName(string name, out int index, out bool isKey)
        {
            index = -1;
            isKey = false;
            if (name.Length < 3 || name[0] != '[')
                return false;
            var end = name.IndexOf(']');
            if (end < 0 || !int.TryParse(name.Substring(1, end - 1), NumberStyles.None, CultureInfo.InvariantCulture, out index))
                return false;
            isKey = name.EndsWith(".Key", StringComparison.Ordinal);
            return true;
        }

        /// <summary>Whether a saved name is one of the element names (or count / length) of a
        /// collection or an array rather than a field.</summary>
        internal static bool IsElementName(string name)
        {
            return name.Length > 0 && name[0] == '[';
        }

        #endregion
    }
}
