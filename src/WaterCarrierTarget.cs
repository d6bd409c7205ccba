using Assets.Scripts.Interfaces;
using Fragment;
using Fragment.R2;
using UnityEngine;

/// <summary>
/// Where staff take water from a water carrier: the vehicle's object, highlighted as a whole, and
/// its pump.
/// </summary>
public class WaterCarrierTarget : MonoBehaviour, IHighlightTarget
{
    public GameObject TargetObject { get; private set; }

    public PumpModel Pump { get; private set; }

    public Color HighlightColor { get; set; }

    public TargetHighlight Highlight { get; private set; }

    public void SetTargetObject(GameObject targetObject, PumpModel pump)
    {
        TargetObject = targetObject;
        Pump = pump;
    }

    public void InitTargetHighlight()
    {
        Highlight = TargetObject.GetOrAddComponent<TargetHighlight>();
    }
}
