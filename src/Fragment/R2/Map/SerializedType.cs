using System;
using UnityEngine;

namespace Fragment.R2.Map
{
    /// <summary>
    /// A type kept by its assembly-qualified name, so that it can be set in the inspector.
    /// </summary>
    [Serializable]
    public class SerializedType
    {
        [SerializeField]
        private string _typeName;

        public SerializedType(Type type)
        {
            _typeName = type.AssemblyQualifiedName;
        }

        public Type InnerType
        {
            get { return Type.GetType(_typeName); }
        }

        public static explicit operator Type(SerializedType serializedType)
        {
            return serializedType.InnerType;
        }
    }
}
