using System;
using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Attach this script to a parent GameObject to enable/disable all child objects attached to it based on
    /// a quality settings index.
    /// </summary>
    public class QualityEffect : MonoBehaviour
    {
        /// <summary>
        /// Gets or Sets the Target QualityLevel index that this is active for, and disabled below for.
        /// </summary>
        [Range(0, 3)]
        public int TargetQuality;

        protected void Awake()
        {
            // Subscribed in Awake rather than OnEnable. This object deactivates itself and still
            // has to hear when quality rises so it can reactivate.
            GraphicsController.QualityChanged += HandleQualityChanged;
        }

        protected void OnDestroy()
        {
            GraphicsController.QualityChanged -= HandleQualityChanged;
        }

        protected void OnEnable()
        {
            // Active when level >= TargetQuality. For example, with TargetQuality 2 it shows at
            // levels 2 and 3 and hides at 0 and 1.
            gameObject.SetActive(QualitySettings.GetQualityLevel() >= TargetQuality);
        }

        private void HandleQualityChanged() { gameObject.SetActive(QualitySettings.GetQualityLevel() >= TargetQuality); }
    }
}
