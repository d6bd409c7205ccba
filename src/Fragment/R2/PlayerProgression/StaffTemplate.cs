/*
 * Serializable staff definition used in player progression. Unity serializes the private fields,
 * and read-write properties expose each one without validation, so any price, rank or appearance
 * value a caller sets is stored as given.
 */
namespace Fragment.R2.PlayerProgression
{
    using UnityEngine;
    using System;

    [Serializable]
    public class StaffTemplate
    {
        /// <summary>
        /// Unity serializes this enum by its numeric value, so reordering or inserting members
        /// changes which type existing data reads back.
        /// </summary>
        public enum Type
        {
            Unspecified,
            Firefighter,
            Paramedic
        }

        /// <summary>
        /// Null until assigned; nothing in this class supplies a default portrait.
        /// </summary>
        [SerializeField]
        private Texture2D    _portrait;

        /// <summary>
        /// Defaults to white, as the skin colour does, through field initializers that run before
        /// either constructor body.
        /// </summary>
        [SerializeField]
        private Color       _hairColor = Color.white;
        
        [SerializeField]
        private Color       _skinColor = Color.white;

        [SerializeField]
        private Type        _type;
        
        [SerializeField]
        private string      _localizationKey;

        [SerializeField]
        private int         _price;

        [SerializeField]
        private Staff.Rank  _rank;

        [SerializeField]
        private string      _guiPicture;
        
        /// <summary>
        /// The constructors never set the accessory and gender fields, so these hold their enum's
        /// zero value until assigned.
        /// </summary>
        [SerializeField]
        private StaffAccessoryName _beard;

        [SerializeField]
        private StaffAccessoryName _hairstyle;

        [SerializeField]
        private StaffAccessoryName _moustache;
        
        [SerializeField]
        private StaffAccessoryName _glasses;
        
        [SerializeField]
        private StaffGender _gender;

        /// <summary>
        /// Parameterless form, equivalent to StaffTemplate(Type.Unspecified).
        /// </summary>
        public StaffTemplate() : this(Type.Unspecified)
        {
        }

        public StaffTemplate(Type type)
        {
            // Strings start empty rather than null, the price at zero and the rank at Trainee.
            _type               = type;
            _localizationKey    = string.Empty;
            _price              = 0;
            _rank               = Staff.Rank.Trainee;
            _guiPicture         = string.Empty;
        }

        public Type StaffType
        {
            get { return _type; }
            set { _type = value; }
        }

        public string LocalizationKey
        {
            get { return _localizationKey; }
            set { _localizationKey = value; }
        }

        public Staff.Rank StaffRank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string GUIPicture
        {
            get { return _guiPicture; }
            set { _guiPicture = value; }
        }

        public Texture2D Portrait
        {
            get { return _portrait; }
            set { _portrait = value; }
        }

        public Color HairColor
        {
            get { return _hairColor; }
            set { _hairColor = value; }
        }
        
        public StaffAccessoryName Hairstyle
        {
            get { return _hairstyle; }
            set { _hairstyle = value; }
        }

        public StaffAccessoryName Beard
        {
            get { return _beard; }
            set { _beard = value; }
        }

        public StaffAccessoryName Moustache
        {
            get { return _moustache; }
            set { _moustache = value; }
        }

        public StaffAccessoryName Glasses
        {
            get { return _glasses; }
            set { _glasses = value; }
        }
        
        public Color SkinColor
        {
            get { return _skinColor; }
            set { _skinColor = value; }
        }

        /// <summary>
        /// Gender is independent of hairstyle, beard, moustache and glasses; nothing here checks
        /// combinations.
        /// </summary>
        public StaffGender Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
    }
}
