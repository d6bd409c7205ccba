using System;
using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Stores the key data of a PostEffect.
    /// </summary>
    [Serializable]
    public class PostEffect
    {
        /// <summary>
        /// The name that the UI should use when displaying this PostEffect to the user.
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// The string ID key to use for storing this effect's on/off status in the saved settings.
        /// </summary>
        public string SaveKey;
        /// <summary>
        /// The script that represents the post-process effect to use.
        /// </summary>
        public ScriptReference EffectScript;
        /// <summary>
        /// Serialized default is true, so effects start enabled until settings are restored.
        /// </summary>
        [SerializeField] private bool _isEnabled = true;

        /// <summary>
        /// Static, so it fires for every PostEffect and passes the one that changed. It is raised
        /// on each set, even when the value is the same.
        /// </summary>
        public static event Action<PostEffect> StatusChanged;

        /// <summary>
        /// Gets or Sets if this Effect is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                if(StatusChanged != null)
                    StatusChanged(this);
            }
        }

        /// <summary>
        /// Used with GetComponent to find the component this effect switches.
        /// </summary>
        public Type EffectType { get { return EffectScript.ReferencedType; } }
    }
}
