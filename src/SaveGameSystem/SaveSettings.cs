/*
 * Holds the type rules the save writer, data creator and restorer read: types excluded from
 * saving, value-like types forced to be saved by reference, and factory methods per type. It also
 * holds the default member visibilities and the exception switch that SaveSystem.ExceptionsEnabled
 * reads and writes.
 */
using System;
using System.Collections.Generic;

namespace SaveGameSystem
{
    public class SaveSettings {

        readonly HashSet<Type> _notSavedTypes = new HashSet<Type>();
        readonly HashSet<Type> _savedAsReference = new HashSet<Type>();
        readonly Dictionary<Type, FactoryMethod> _factoryMethods = new Dictionary<Type, FactoryMethod>(); 

        /// <summary>
        /// The default value used for ObjectSaveData: Gets the member visibilities used
        /// to determine whether or not a member shall be saved.
        /// </summary>
        public Visibilities DefaultVisibilities { get { return _defaultVisibilities; } set { _defaultVisibilities = value; } }
        Visibilities _defaultVisibilities = Visibilities.All;

        public IEnumerable<Type> NotSavedTypes { get { return _notSavedTypes; }}
        public IEnumerable<Type> ValueTypesSavedAsReference { get { return _savedAsReference; } }

        public bool ExceptionsEnabled { get { return _exceptionsEnabled; } set { _exceptionsEnabled = value; } }
        bool _exceptionsEnabled = true;

        public delegate object FactoryMethod();

        /// <summary>
        /// Backed by a HashSet, so registering the same type twice has no further effect.
        /// </summary>
        public void DontSaveType(Type type)
        {
            _notSavedTypes.Add(type);
        }

        public void SaveAsReference(Type type)
        {
            _savedAsReference.Add(type);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a factory is already registered for the
        /// type.
        /// </summary>
        public void RegisterFactoryMethod(Type type, FactoryMethod method)
        {
            _factoryMethods.Add(type, method);
        }

        /// <summary>
        /// Returns null when no factory is registered for the type.
        /// </summary>
        public FactoryMethod GetFactoryMethod(Type type)
        {
            if (_factoryMethods.ContainsKey(type))
                return _factoryMethods[type];
            return null;
        }

        /// <summary>
        /// Value types, string and Type objects count as values unless listed by SaveAsReference.
        /// Example: int gives true, int after SaveAsReference(typeof(int)) gives false, and a class
        /// gives false.
        /// </summary>
        public bool IsSavedAsValue(Type type)
        {
            return !_savedAsReference.Contains(type) &&
                   (type.IsValueType || type == typeof (string) || typeof (Type).IsAssignableFrom(type));
        }
    }
}
