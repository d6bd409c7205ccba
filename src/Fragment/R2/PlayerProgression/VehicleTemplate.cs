/*
 * Serializable progression entry for one vehicle type. It holds capacity, speed, staff and tool
 * counts, condition, rarity, price and unlock requirement, and builds its unlock title and text
 * from the localization key in the Vehicle sheet. Every value sits behind a read-write property
 * with no validation.
 */
namespace Fragment.R2.PlayerProgression
{
    using System;
    using UnityEngine;

    [Serializable]
    public class VehicleTemplate : IUnlockable
    {
        /// <summary>
        /// Unity stores this enum by numeric value, so new members belong at the end to keep
        /// existing assets reading the same types.
        /// </summary>
        public enum Type
        {
            // Do not use this one, except uninitialized (impossible possible bug)
            Unspecified,

            FireEngine,
            LadderVehicle,
            WaterCarrier,
            WaterTender,
            PowderVehicle,
            FoamTender,
            Ambulance,
            LightFireEngine
        }

        [SerializeField]
        private Type _type;
        
        [SerializeField]
        private string _localizationKey;

        [SerializeField]
        private string _guiPicture;

        [SerializeField]
        private float _speed;

        [SerializeField]
        private float _waterCapacity;

        [SerializeField]
        private int _toolAmount;

        [SerializeField]
        private int _staffAmount;

        /// <summary>
        /// A plain float that starts at 100, with no clamping on assignment.
        /// </summary>
        [SerializeField]
        private float _condition;

        [SerializeField]
        private int _price;

        [SerializeField]
        private int  _requiredProgression;

        [SerializeField]
        private Vehicle.Rarity _rarity;

        /// <summary>
        /// Parameterless form that chains to VehicleTemplate(Type.Unspecified) so the defaults
        /// below apply.
        /// </summary>
        public VehicleTemplate() : this(Type.Unspecified)
        {
        }

        public VehicleTemplate(Type type)
        {
            _type                   = type;
            _localizationKey        = string.Empty;
            _guiPicture             = string.Empty;
            // Default values: speed 5, water capacity 1000, tool and staff amounts of 4, condition
            // 100, price and required progression 0, rarity Common. Both strings start empty.
            _speed                  = 5f;
            _waterCapacity          = 1000f;
            _toolAmount             = 4;
            _staffAmount            = 4;
            _condition              = 100f;
            _price                  = 0;
            _requiredProgression    = 0;
            _rarity                 = Vehicle.Rarity.Common;
        }

        public Type VehicleType
        {
            get { return _type; }
            set { _type = value; }
        }

        public string LocalizationKey
        {
            get { return _localizationKey; }
            set { _localizationKey = value; }
        }

        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        public float WaterCapacity
        {
            get { return _waterCapacity; }
            set { _waterCapacity = value; }
        }

        public int ToolAmount
        {
            get { return _toolAmount; }
            set { _toolAmount = value; }
        }


        public int StaffAmount
        {
            get { return _staffAmount; }
            set { _staffAmount = value; }
        }

        public float Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        public int RequiredProgression
        {
            get { return _requiredProgression; }
            set { _requiredProgression = value; }
        }

        public Vehicle.Rarity VehicleRarity
        {
            get { return _rarity; }
            set { _rarity = value; }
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

        public string Name
        {
            // For the key "FIRE_ENGINE" this looks up "FIRE_ENGINE_UNLOCK_TITLE" in the Vehicle
            // sheet.
            get { return LocalizationHelper.Get(LocalizationKey + "_UNLOCK_TITLE", LocalizationHelper.Sheet.Vehicle); }
        }

        public string Description
        {
            // Uses the same key with the "_UNLOCK_TEXT" suffix.
            get { return LocalizationHelper.Get(LocalizationKey + "_UNLOCK_TEXT", LocalizationHelper.Sheet.Vehicle); }
        }
    }
}
