/*
 * Holds the vehicle templates and each vehicle type's starting tools in a ScriptableObject asset,
 * which Instance loads from Resources on first use and caches in a static field. ConstructVehicle
 * then turns one of those templates into a new vehicle of the matching subclass.
 */
using System;
using System.Collections.Generic;
using Fragment.R2.PlayerProgression;
using UnityEngine;

/// <summary>
/// Contains all the vehicle templates. Serialized in a scriptable object, as the tools are.
/// </summary>
[Serializable]
public class VehicleContainer : ScriptableObject
{
    public const string VehicleContainerPath = "Scriptable Objects/VehicleContainer";
    /// <summary>
    /// Null until Instance first loads the asset; if loading fails it stays null, so the next call
    /// tries again.
    /// </summary>
    private static VehicleContainer _instance;

    [SerializeField]
    public List<VehicleTemplate> VehicleTemplates = new List<VehicleTemplate>();

    /// <summary>
    /// The tools that a new game's vehicles carry, by vehicle type.
    /// </summary>
    [SerializeField]
    public List<StartingToolSet> StartingTools = new List<StartingToolSet>();

    [Serializable]
    public class StartingToolSet
    {
        public VehicleTemplate.Type VehicleType;
        public ToolTemplate.Type[] Tools;
    }

    public static VehicleContainer Instance
    {
        get
        {
            if (_instance == null)
            {
                // Null both when no asset sits at the path and when the asset found is not a
                // VehicleContainer, because of the as cast.
                _instance = Resources.Load(VehicleContainerPath, typeof(VehicleContainer)) as VehicleContainer;

                if (_instance == null)
                {
                    Debug.LogError("Cannot load VehicleContainer from " + VehicleContainerPath + ".");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// A new vehicle of the template's type; null for Unspecified.
    /// </summary>
    public Vehicle ConstructVehicle(VehicleTemplate template)
    {
        // Each type maps to the Vehicle subclass of the same name, except PowderVehicle, which
        // builds a PowderTender; any type without a case gets null.
        switch (template.VehicleType)
        {
            case VehicleTemplate.Type.FireEngine:
                return new FireEngine(template);
            case VehicleTemplate.Type.LadderVehicle:
                return new LadderVehicle(template);
            case VehicleTemplate.Type.WaterCarrier:
                return new WaterCarrier(template);
            case VehicleTemplate.Type.WaterTender:
                return new WaterTender(template);
            case VehicleTemplate.Type.PowderVehicle:
                return new PowderTender(template);
            case VehicleTemplate.Type.FoamTender:
                return new FoamTender(template);
            case VehicleTemplate.Type.Ambulance:
                return new Ambulance(template);
            case VehicleTemplate.Type.LightFireEngine:
                return new LightFireEngine(template);
            default:
                return null;
        }
    }
}
