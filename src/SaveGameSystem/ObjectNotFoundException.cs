using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Thrown when a save refers to an id for which no object has been restored.
    /// </summary>
    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException(int id)
            : base("No object was restored for id " + id + ".")
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
