using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Thrown when a restored object is not of the type that its user expects.
    /// </summary>
    public class ObjectTypeMismatchException : Exception
    {
        public ObjectTypeMismatchException(Type expected, Type actual, int id)
            : base("The object with id " + id + " is a " + actual + ", not a " + expected + ".")
        {
            Expected = expected;
            Actual = actual;
            Id = id;
        }

        public Type Expected { get; private set; }
        public Type Actual { get; private set; }
        public int Id { get; private set; }
    }
}
