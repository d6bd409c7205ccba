using System;
using System.Linq;
using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Names a script type in data; the type is found by its full name.
    /// </summary>
    [Serializable]
    public class ScriptReference
    {
        [SerializeField] private string _typeName;

        public Type ReferencedType
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(_typeName))
                    .FirstOrDefault(type => type != null);
            }
        }
    }
}
