using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Member visibilities, used to choose which fields of a class are saved.
    /// </summary>
    [Flags]
    public enum Visibilities
    {
        None = 0,
        Private = 1,
        /// <summary>private protected: visible to subclasses in the same assembly.</summary>
        PrivateProtected = 2,
        Protected = 4,
        Internal = 8,
        ProtectedInternal = 16,
        Public = 32,
        All = Private | PrivateProtected | Protected | Internal | ProtectedInternal | Public
    }
}
