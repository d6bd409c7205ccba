/*
 * Sets up the on-screen vehicle: tints its renderers with the model's colour, adds a vehicle
 * pathfinding mover configured from the unit mediator, writes the callsign to every child text
 * mesh and attaches any hull and tire components so they can read its speed. While enabled it
 * listens for highlight messages and highlights its target when a message names its own unit.
 */
using UnityEngine;
using System;
using Fragment;
using Fragment.Pathfinding;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Messages;

public class VehicleView : UnitView
{
    private const string PathToDisplayPrefab = "Prefabs/GUI/Observers/VehicleObserver";

    protected VehicleExitPoints _exitPoints;
    protected Transform _animationPoint;

    public Material vehMaterial;
    public Renderer[] renderers;

    private Fragment.ISubscription<HighlightViewMessage> _highlightViewSub;

    public override string ObserverPrefabPath
    {
        get { return PathToDisplayPrefab; }
    }

    public IHighlightTarget VehicleTarget
    {
        get;
        protected set;
    }

    protected override void InitObject()
    {
        base.InitObject();

        _exitPoints = transform.GetComponentInChildren<VehicleExitPoints>( true );
        _animationPoint = transform.FindByName( "AnimationPoint", true, true );

        if (vehMaterial != null)
        {
            // A copy of the shared material is tinted so other vehicles using vehMaterial keep
            // their colour; all listed renderers then share this one copy.
            Material newMat = new Material(vehMaterial);
            newMat.SetColor("_MainTint", CurrentVehicleMediator.VehicleModel.VehicleColor.Color);

            foreach (Renderer childRend in renderers)                
            {
                childRend.material = newMat;
            }
        }

        // The CurrentUnitMediator setter below writes Mover.Speed, so it relies on Mover existing.
        Mover = gameObject.GetOrAddComponent<AstarVehicleMover>();
        Mover.CurrentUnit = CurrentUnitMediator;
        Mover.Speed = CurrentUnitMediator.Speed;
        Mover.Acceleration = CurrentUnitMediator.Acceleration;
		Mover.TurningSpeed = 5.0f;

        TextMesh[] vehicleCallsigns = gameObject.GetComponentsInChildren<TextMesh>( true );

		if( vehicleCallsigns != null )
		{
	        foreach( TextMesh vehicleCallsign in vehicleCallsigns )
			{
	            vehicleCallsign.text = CurrentVehicleMediator.VehicleModel.Callsign;
			}
		}

		// Code supporting VehicleHull and VehicleTires components!
		VehicleHull hull = gameObject.GetComponentInChildren< VehicleHull >( true );

		if( hull != null )
		{
			hull.Attach( this );
		}

		VehicleTires[] tires = gameObject.GetComponentsInChildren< VehicleTires >( true );

		if( tires != null )
		{
			foreach( VehicleTires tyre in tires )
			{
				tyre.Attach( this );
			}
		}
    }

    protected virtual void OnEnable()
    {
        // The subscription is kept so OnDisable can remove it; each enable subscribes anew.
        _highlightViewSub = AppManager.EventAggregator.Subscribe<HighlightViewMessage>( ToggleHighlight, false );
    }

    protected virtual void OnDisable()
    {
        AppManager.EventAggregator.UnSubscribe( _highlightViewSub );
        _highlightViewSub = null;
    }

    public float CurrentSpeed
    {
        get
        { 
            // Without a mover this returns 1, so hull and tires read a fixed speed.
            if( Mover != null )
            {
                return Mover.CurrentSpeed;        
            }
            else
            {
                return 1.0f;
            }
        }
    }

    public override UnitMediator CurrentUnitMediator
    {
        get
        {
            return base.CurrentUnitMediator;
        }
        set
        {
            base.CurrentUnitMediator = value;
            Mover.Speed = CurrentUnitMediator.Speed;
        }
    }

    public VehicleMediator CurrentVehicleMediator
    {
        get
        {
            // Null when the unit mediator is not a VehicleMediator.
            return CurrentUnitMediator as VehicleMediator;
        }
    }

    public Vector3 AnimationPointPosition
    {
        get
        {
            return _animationPoint.position;
        }
    }

    public Transform AnimationPoint
    {
        get
        {
            return _animationPoint;
        }
    }

    public VehicleExitPoints GetExitPoints()
    {
        return _exitPoints;
    }

    private void ToggleHighlight(HighlightViewMessage message)
    {

        // Reacts only to messages about this view's own unit, and only once a subclass has set
        // VehicleTarget.
        if (CurrentUnitMediator.UnitModel == message.RelatedUnit && VehicleTarget != null)
        {
            VehicleTarget.InitTargetHighlight();

            if (message.ActivateHighlight)
            {
                VehicleTarget.Highlight.StartHighlight(VehicleTarget.HighlightColor);

            }
            else
            {
                VehicleTarget.Highlight.StopHighlight();
            }
        }
    }
}
