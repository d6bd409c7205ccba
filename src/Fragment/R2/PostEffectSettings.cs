using System.Collections.Generic;
using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Settings that control available Post Effects, their names/keys, and their target scripts.  The defaults will be loaded from a resource object if that
    /// is not done elsewhere programmatically.
    /// </summary>
    public class PostEffectSettings : ScriptableObject
    {
        /// <summary>
        /// Gets the settings Effect definitions to use.
        /// </summary>
        public IEnumerable<PostEffect> Effects { get { return _effects; } }

        /// <summary>
        /// Gets the instance of PostEffect settings to use.
        /// </summary>
        public static PostEffectSettings Instance
        {
            get
            {
                // Loaded once and then cached for later calls.
                _instance = _instance ?? LoadSettings();
                return _instance;
            }
        }

        /// <summary>
        /// Initialized so Effects is never null, including on a fallback instance.
        /// </summary>
        [SerializeField] private List<PostEffect> _effects = new List<PostEffect>();

        private const string ResourcePath = "Scriptable Objects/PostEffectSettings";

        private static PostEffectSettings _instance;

        /// <summary>
        /// Default implementation to load the settings from a resource path.
        /// </summary>
        private static PostEffectSettings LoadSettings()
        {
            // The path is relative to a Resources folder and has no extension. A missing or
            // wrongly typed asset falls back to an empty instance, so no effects are saved or
            // toggled.
            return Resources.Load(ResourcePath, typeof(PostEffectSettings)) as PostEffectSettings ??
                CreateNewInstance();
        }

        /// <summary>
        /// Simple helper method to instantiate the ScriptableObject.
        /// </summary>
        private static PostEffectSettings CreateNewInstance()
        {
            return CreateInstance<PostEffectSettings>();
        }
    }
}
