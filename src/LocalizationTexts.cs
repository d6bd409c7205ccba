using System;
using UnityEngine;

/// <summary>
/// One sheet of display texts, as LocalizationHelper loads it.
/// </summary>
public class LocalizationTexts : ScriptableObject
{
    [Serializable]
    public class Entry
    {
        public string Key;
        public string Text;
    }

    public Entry[] Entries = new Entry[0];
}
