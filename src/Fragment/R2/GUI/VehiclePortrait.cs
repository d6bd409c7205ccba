/*
 * Awake fills any unassigned sprite and mask references from the first matching children. Setting
 * Vehicle redraws the small portrait sprite and tints the mask texture with the vehicle's color.
 * Enabling or disabling the component shows or hides both widgets.
 */
using Fragment.Utility;
using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// Shows a portrait and class-color mask of a vehicle.
    /// </summary>
    public class VehiclePortrait : MonoBehaviour
    {
        [SerializeField, DebugInspectorOnly] private UISprite _portrait;
        [SerializeField, DebugInspectorOnly] private UITexture _mask;

        private Vehicle _vehicle;

        public Vehicle Vehicle
        {
            get { return _vehicle;}
            set
            {
                _vehicle = value;
                UpdatePicture();
            }
        }

        void Awake()
        {
            // Every later method needs the portrait sprite, while the mask may stay null and is
            // checked before each use.
            if (_portrait == null)
                _portrait = GetComponentInChildren<UISprite>();
            if (_mask == null)
                _mask = GetComponentInChildren<UITexture>();
        }

        void OnEnable()
        {
            _portrait.enabled = true;
            if (_mask != null)
                _mask.enabled = true;
        }

        void OnDisable()
        {
            _portrait.enabled = false;
            if (_mask != null)
                _mask.enabled = false;
        }

        void UpdatePicture()
        {
            // A null vehicle leaves the previous sprite and mask in place rather than clearing
            // them.
            if (_vehicle == null)
                return;

            _portrait.spriteName = _vehicle.GetPortraitSpriteName(GUIHelper.PortraitSize.Small);
            if (_mask != null)
            {
                _mask.mainTexture = _vehicle.GetPortraitMaskTexture(GUIHelper.PortraitSize.Small);
                _mask.color = _vehicle.VehicleColor.Color;
            }
        }
    }
}
