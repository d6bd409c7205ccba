using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Overrides SaveSettings.DefaultVisibilities for the instance fields that the marked class
    /// itself declares; fields of its base and derived classes follow their own declaring class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class SaveInstanceFieldsAttribute : Attribute
    {
        public SaveInstanceFieldsAttribute(Visibilities visibilities)
        {
            Visibilities = visibilities;
        }

        /// <summary>The visibilities of the fields that are saved.</summary>
        public Visibilities Visibilities { get; private set; }
    }
}
