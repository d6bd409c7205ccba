/*
 * Serializable progression entry for one tool type, holding its unlock price, required
 * progression, picture and localization key. As an IUnlockable it derives its displayed name and
 * description from that key. ToolContainer creates one template per type and turns templates into
 * tool models.
 */
namespace Fragment.R2.PlayerProgression
{
    using System;
    using UnityEngine;

    /// <summary>
    /// A tool template that is used in the progression.
    /// </summary>
    [Serializable]
    public class ToolTemplate : IUnlockable
    {
        /// <summary>
        /// Unity stores this enum by numeric value, and ToolContainer.Init walks the members in
        /// value order, so the member order is also the order of the initial template list.
        /// </summary>
        public enum Type
        {
            Unspecified,
            Nozzle,
            MainCoupler,
            FoamMixer,
            PortablePump,
            UndergroundHydrant,
            Stretcher, 
            MedKit,
            DoctorKit,
            Defibrillator,

            // Extingsuishing R3
            AirBottleStorage,
            ExtinguisherStorage,
        }

        [SerializeField]
        private Type _type;

        [SerializeField]
        private string _localizationKey;

        [SerializeField]
        private string _guiPicture;

        [SerializeField]
        private int _requiredProgression;

        [SerializeField]
        private int _price;

        /// <summary>
        /// _guiPicture is not set, so it stays null until assigned. There is no parameterless
        /// constructor.
        /// </summary>
        public ToolTemplate(Type type)
        {
            _type = type;
            _localizationKey = string.Empty;
            _requiredProgression = 0;
            _price = 0;
        }

        public Type ToolType
        {
            get { return _type; }
            set { _type = value; }
        }

        public int RequiredProgression
        {
            get { return _requiredProgression; }
            set { _requiredProgression = value; }
        }

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string LocalizationKey
        {
            get { return _localizationKey; }
            set { _localizationKey = value; }
        }

        //-------------
        // IUnlockable
        //-------------

        public string Name
        {
            // Appends a suffix to the key and looks it up in the Tools sheet, so "MEDKIT" becomes
            // "MEDKIT_UNLOCK_TITLE". Description uses "_UNLOCK_TEXT" instead.
            get { return LocalizationHelper.Get(LocalizationKey + "_UNLOCK_TITLE", LocalizationHelper.Sheet.Tools); }
        }

        public string Description
        {
            get { return LocalizationHelper.Get(LocalizationKey + "_UNLOCK_TEXT", LocalizationHelper.Sheet.Tools); }
        }

        public string GUIPicture
        {
            get { return _guiPicture; }
            set { _guiPicture = value; }
        }
    }
}
