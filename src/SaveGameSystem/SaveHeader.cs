/*
 * Serializable save metadata: a free-text description and the local time at which the header was
 * constructed, both settable afterwards.
 */
using System;

namespace SaveGameSystem
{
    [Serializable]
    public class SaveHeader
    {
        public SaveHeader(string description = null)
        {
            TimeStamp = DateTime.Now;
            Description = description;
        }

        public DateTime TimeStamp { get; set; }
        public string Description { get { return _description; }
            set { _description = value; }
        }
        string _description;
    }
}
