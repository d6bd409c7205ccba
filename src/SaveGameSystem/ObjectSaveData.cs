using System;
using System.Collections.Generic;

namespace SaveGameSystem
{
    /// <summary>
    /// The saved state of one object, or of one type's static fields: values kept inline and
    /// references to other data objects by their id.
    /// </summary>
    [Serializable]
    public class ObjectSaveData
    {
        /// <summary>A member saved by value.</summary>
        [Serializable]
        public class ValueElement
        {
            public ValueElement(string name, object value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; private set; }
            public object Value { get; private set; }
        }

        /// <summary>A member that refers to another data object; 0 stands for null.</summary>
        [Serializable]
        public class ReferenceElement
        {
            public ReferenceElement(string name, int targedId)
            {
                Name = name;
                TargedId = targedId;
            }

            public string Name { get; private set; }
            public int TargedId { get; private set; }
        }

        readonly List<ValueElement> _valueElements = new List<ValueElement>();
        readonly List<ReferenceElement> _referenceElements = new List<ReferenceElement>();

        /// <summary>
        /// Data for an object instance; its type is the object's own type.
        /// </summary>
        public ObjectSaveData(object target, int id)
            : this(target.GetType(), id, false)
        {
        }

        /// <summary>
        /// Data for an object of a type, or for the type's static fields when isStatic is set.
        /// </summary>
        public ObjectSaveData(Type type, int id, bool isStatic)
        {
            StoredObjectType = type;
            Id = id;
            IsStaticData = isStatic;
        }

        #region Properties

        /// <summary>One-based; 0 is the id of null.</summary>
        public int Id { get; private set; }

        public Type StoredObjectType { get; private set; }

        public bool IsStaticData { get; private set; }

        public IEnumerable<ValueElement> ValueElements
        {
            get { return _valueElements; }
        }

        public IEnumerable<ReferenceElement> ReferenceElements
        {
            get { return _referenceElements; }
        }

        #endregion

        #region Methods

        public void AddValue(string name, object value)
        {
            _valueElements.Add(new ValueElement(name, value));
        }

        public void AddReference(string name, int targetId)
        {
            _referenceElements.Add(new ReferenceElement(name, targetId));
        }

        /// <summary>
        /// Gets a value element by name, or null when there is none.
        /// </summary>
        public ValueElement GetValueElement(string name)
        {
            foreach (var element in _valueElements)
                if (element.Name == name)
                    return element;
            return null;
        }

        #endregion

        #region Debug/Test Methods

        public void TEST_Print()
        {
            Console.WriteLine(StoredObjectType + " ID " + Id + (IsStaticData ? " (static)" : string.Empty));
            foreach (var value in _valueElements)
                Console.WriteLine("  " + value.Name + " = " + value.Value);
            foreach (var reference in _referenceElements)
                Console.WriteLine("  " + reference.Name + " => " + reference.TargedId);
        }

        #endregion
    }
}
