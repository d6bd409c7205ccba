using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Burns while its Temperature is at or above RealIgnitionPoint and it has Mass left. While it
/// burns, Intensity climbs to MaxIntensity, the heat raises its own temperature and that of its
/// neighbours (less with distance) and the fire eats its mass; at no mass left it goes out.
/// Neighbours are the flammable objects that the FireManager finds within NeighbourRadius when it
/// is created.
/// </summary>
public class FlammableObject : MonoBehaviour
{
    public enum FireType
    {
        None,
        Normal,
        Electrical,
        Liquid
    }

    public FireType CurrentFireType = FireType.Normal;

    public float Mass = 100f;
    public float Temperature = 20f;
    public float RealIgnitionPoint = 300f;
    public float MaxTemperature = 800f;
    public float Intensity;
    public float MaxIntensity = 20f;
    /// <summary>Intensity gained per second while burning.</summary>
    public float IntensityGrowth = 1f;
    /// <summary>Degrees per second for each unit of intensity, divided by the distance for neighbours.</summary>
    public float HeatingRate = 5f;
    /// <summary>Mass burnt per second for each unit of intensity.</summary>
    public float BurnRate = 0.05f;
    public float NeighbourRadius = 10f;

    public bool IsEffectSizeRelativeToObject;
    public float FireEffectMaxSizeAtMass = 100f;
    [Range(0, 1)]
    public float EffectOfMassToFireParticles = 0.5f;

    [HideInInspector]
    public FlammableObject[] NearbyFlammableObjects = new FlammableObject[0];

    private readonly Dictionary<FlammableObject, float> _neighbours = new Dictionary<FlammableObject, float>();

    public bool IsBurning
    {
        get { return Mass > 0 && Temperature >= RealIgnitionPoint; }
    }

    protected void OnEnable()
    {
        FireManager.FireManagerCreated += HandleFireManagerCreated;
    }

    protected void OnDisable()
    {
        FireManager.FireManagerCreated -= HandleFireManagerCreated;
    }

    private void HandleFireManagerCreated(FireManager manager)
    {
        manager.RefreshNearbyObjects(_neighbours, this, transform.position, NeighbourRadius);
        NearbyFlammableObjects = _neighbours.Keys.ToArray();
    }

    protected void Update()
    {
        if (!IsBurning)
        {
            Intensity = 0;
            return;
        }

        var dt = AppManager.Time.MissionTime.DeltaTime;
        Intensity = Mathf.Min(Intensity + IntensityGrowth * dt, MaxIntensity);
        Temperature = Mathf.Min(Temperature + Intensity * HeatingRate * dt, MaxTemperature);
        Mass = Mathf.Max(Mass - Intensity * BurnRate * dt, 0);

        foreach (var pair in _neighbours)
        {
            var neighbour = pair.Key;
            if (neighbour != null)
                neighbour.Temperature = Mathf.Min(neighbour.Temperature + Intensity * HeatingRate * dt / Mathf.Max(pair.Value, 1f), neighbour.MaxTemperature);
        }
    }
}
