/*
 * Vehicle view that adds nothing to the turret vehicle behaviour it inherits.
 */
using UnityEngine;
using Fragment;
using Fragment.Pathfinding;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Messages;

public class WaterTenderView : TurretVehicleView
{
    
}
