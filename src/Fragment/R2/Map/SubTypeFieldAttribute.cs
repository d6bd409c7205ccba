using System;
using UnityEngine;

namespace Fragment.R2.Map
{
    /// <summary>
    /// Marks a SerializedType field whose type must derive from or implement BaseType.
    /// </summary>
    public class SubTypeFieldAttribute : PropertyAttribute
    {
        public SubTypeFieldAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; private set; }
    }
}
