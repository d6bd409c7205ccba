/*
 * Stores the tool templates in a ScriptableObject asset that Instance loads lazily from Resources.
 * Init fills an empty list with one template per tool type. ConstructTool turns a template into a
 * new tool model and copies the template's localization key, price and required progression onto
 * it.
 */
namespace Fragment.R2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PlayerProgression;
    using UnityEngine;

    /// <summary>
    /// Contains all the available tools. Serialized in a scriptable object at the moment.
    /// Accessed via the singleton Instance property.
    /// </summary>
    [Serializable]
    public class ToolContainer : ScriptableObject
    {
        public const string ToolContainerPath = "Scriptable Objects/ToolContainer";

        /// <summary>
        /// Cached after the first successful load. While loading fails it stays null, and each
        /// Instance access calls Resources.Load again and logs an error.
        /// </summary>
        private static ToolContainer _instance;

        /// <summary>
        /// Public and serialized, so this list is the asset's stored content and can be edited or
        /// extended from outside.
        /// </summary>
        [SerializeField]
        public List<ToolTemplate> ToolTemplates = new List<ToolTemplate>();

        public static ToolContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load(ToolContainerPath, typeof(ToolContainer)) as ToolContainer;

                    if (_instance == null)
                    {
                        Debug.LogError("Cannot load VehicleContainer from " + ToolContainerPath + ". Please create VehicleContainer ( Tools -> Create ToolContainer )");
                    }
                }

                return _instance;
            }
        }

        public void Init()
        {
            // Runs only when the list is empty, so calling Init again, or on an asset that already
            // has templates, changes nothing.
            if (ToolTemplates.Count == 0)
            {
                // Enum.GetValues returns the members ordered by value. Skipping Unspecified leaves
                // 11 templates for the current twelve-member enum.
                ToolTemplate.Type[] toolTypes = Enum.GetValues(typeof(ToolTemplate.Type)) as ToolTemplate.Type[];
                foreach (ToolTemplate.Type toolType in toolTypes)
                {
                    if (toolType == ToolTemplate.Type.Unspecified)
                        continue;
                    
                    this.AddTool(toolType);
                }
            }
        }

        /// <summary>
        /// Adds without checking for an existing template of the same type, so duplicates are
        /// possible.
        /// </summary>
        public void AddTool(ToolTemplate.Type type)
        {
            ToolTemplates.Add(new ToolTemplate(type));
        }

        public ToolModel ConstructTool(ToolTemplate template)
        {
            ToolModel toolModel;
            // Each type maps to its model class, and AirBottleStorage builds an
            // OxygenBottleStorage. Unspecified, and any type without a case, gives null.
            switch (template.ToolType)
            {
                case ToolTemplate.Type.Nozzle:
                    toolModel = new Nozzle();
                    break;
                case ToolTemplate.Type.MainCoupler:
                    toolModel = new MainCoupler();
                    break;
                case ToolTemplate.Type.FoamMixer:
                    toolModel = new FoamMixerModel();
                    break;
                case ToolTemplate.Type.PortablePump:
                    toolModel = new PortablePump();
                    break;
                case ToolTemplate.Type.UndergroundHydrant:
                    toolModel = new UndergroundHydrant();
                    break;
                case ToolTemplate.Type.MedKit:
                    toolModel = new MedKit();
                    break;
                case ToolTemplate.Type.Stretcher:
                    toolModel = new Stretcher();
                    break;
                case ToolTemplate.Type.Defibrillator:
                    toolModel = new Defibrillator();
                    break;
                case ToolTemplate.Type.DoctorKit:
                    toolModel = new DoctorKit();
                    break;

                // Extinguishing R3
                case ToolTemplate.Type.AirBottleStorage:
                    toolModel = new OxygenBottleStorage();
                    break;
                case ToolTemplate.Type.ExtinguisherStorage:
                    toolModel = new ExtinguisherStorage();
                    break;

                default:
                    toolModel = null;
                    break;
            }

            // GUIPicture is not copied, so the model keeps the picture set by its own constructor.
            if (toolModel != null)
            {
                toolModel.LocalizationKey = template.LocalizationKey;
                toolModel.Price = template.Price;
                toolModel.RequiredProgression = template.RequiredProgression;
            }

            return toolModel;
        }
    }
}
