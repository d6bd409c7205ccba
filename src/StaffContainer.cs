/*
 * Asset listing staff templates and the experience each rank needs, reached through a singleton
 * that is loaded on first use. Init seeds one template per staff type when the list is empty, and
 * ConstructStaff turns a template into a Firefighter or Paramedic. CreateRankUpgrades builds a
 * member's path to higher ranks from talent classes found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Fragment.R2.PlayerProgression;

[Serializable]
public class StaffContainer : ScriptableObject
{
    public const string StaffContainerPath = "Scriptable Objects/StaffContainer";
    private static StaffContainer _instance;

    [HideInInspector] 
    [SerializeField]
    public List<StaffTemplate> AllStaff = new List<StaffTemplate>();

    /// <summary>
    /// The experience that each rank above Trainee needs, from Junior up.
    /// </summary>
    [SerializeField]
    public List<float> RankExperience = new List<float>();
    
    public static StaffContainer Instance
    {
        get
        {
			if (_instance == null)
			{
		            // The asset is loaded on first access and cached; if it is missing, the error
		            // is logged and null is returned, so the next access tries the load again.
		            _instance = (StaffContainer) Resources.Load (StaffContainerPath, typeof(StaffContainer));

		            if (_instance == null)
		            {
		                Debug.LogError(
		                    "Cannot load StaffContainer from " + StaffContainerPath + ". Please create VehicleContainer ( Tools -> Create StaffContainer )");
		            }
		    }
		    
            return _instance;
        }
    }

    public void Init()
    {
        // Only fills an empty list, so calling Init again does not add duplicate templates.
        if (AllStaff.Count==0)
        {
            var types = Enum.GetValues(typeof(StaffTemplate.Type)) as StaffTemplate.Type[];
            foreach (var type in types)
            {
                // Skips the value equal to default(Type), that is, numeric zero.
                if (type == default(StaffTemplate.Type)) continue;
                AddStaff(type);
            }
        }
    }

    public void AddStaff([NotNull] StaffTemplate.Type type)
    {
        AllStaff.Add(new StaffTemplate(type));
    }

    public void RemoveStaff(StaffTemplate template)
    {
        AllStaff.Remove(template);
    }

    /// <summary>
    /// The member's upgrades to the ranks above its own: for the n-th rank above Trainee, the
    /// talents of its staff type named TYPE_TALENT_RANK_n_A and TYPE_TALENT_RANK_n_B (the first of
    /// each name by class name), at the experience the rank needs.
    /// </summary>
    public RankUpgrade[] CreateRankUpgrades(Staff staff)
    {
        // For a type X at rank r, the names looked up are X_TALENT_RANK_(r+1)_A and _B, with X
        // upper-cased, continuing for each higher rank.
        string prefix = staff.Type.ToString().ToUpperInvariant() + "_TALENT_RANK_";
        // Every Talent subclass in the assembly that has a parameterless constructor is
        // instantiated just to read its Name. Ordinal ordering by class name makes First pick a
        // fixed match when two classes share a name.
        Talent[] talents = typeof(Talent).Assembly.GetTypes()
            .Where(type => type.IsSubclassOf(typeof(Talent)) && type.GetConstructor(Type.EmptyTypes) != null)
            .OrderBy(type => type.Name, StringComparer.Ordinal)
            .Select(type => (Talent)Activator.CreateInstance(type))
            .Where(talent => talent.Name.StartsWith(prefix))
            .ToArray();

        var upgrades = new List<RankUpgrade>();
        // Stops at Chief or when RankExperience has no entry for the rank, whichever comes first.
        // Index n-1 holds the n-th rank's experience, because index 0 is the first rank above
        // Trainee.
        for (Staff.Rank rank = staff.StaffRank + 1; rank <= Staff.Rank.Chief && (int)rank <= RankExperience.Count; rank++)
        {
            string name = prefix + (int)rank + "_";
            // First throws InvalidOperationException when a talent is absent, so each rank the
            // loop reaches needs both an A and a B talent class.
            upgrades.Add(new RankUpgrade(talents.First(talent => talent.Name == name + "A"), talents.First(talent => talent.Name == name + "B"),
                rank, RankExperience[(int)rank - 1], staff));
        }

        return upgrades.ToArray();
    }

    public Staff ConstructStaff(StaffTemplate template)
    {
        Staff result;
        switch (template.StaffType)
        {
            case StaffTemplate.Type.Firefighter:
                result = new Firefighter(template);
                break;

            case StaffTemplate.Type.Paramedic:
                result = new Paramedic(template);
                break;
            
            // Any other type, including the default value, yields null.
            default:
                result = null;
                break;
        }
        return result;
    }
}
