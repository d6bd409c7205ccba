/*
 * Drives the station's RTS camera and floor visibility. GUI state activations move the camera to
 * the target mapped to that state, and station unit selections move it to the unit's mediator.
 * Keyboard shortcuts return to the overview or switch floors, unless a GivingInputMessage has
 * reported that input is being typed. Showing a floor disables every floor above it and enables it
 * and those below. The subscriptions made in Start are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Fragment;
using Fragment.Pathfinding.Station.Messages;

public class StationCameraController : MonoBehaviour
{
    private RtsCamera _rtsCamera;
    private RtsCameraMouse _rtsCameraMouse;
    private RtsCameraKeys _rtsCameraKeys;

    public StationCameraTarget Overview;
    public StationCameraTarget Garage;
    public StationCameraTarget Quarters;
    public StationCameraTarget Hire;
    public StationCameraTarget Shop;
    public StationCameraTarget Tools;

    /// <summary>
    /// Built in Start. GUI states not listed there leave the camera where it is.
    /// </summary>
    private Dictionary<GUIState.Type, StationCameraTarget> _cameraPositions;

    public StationFloor[] Floors;

    private ISubscription<UnitSelectionChangedMessage> _unitSelectionChangedSub;
    private ISubscription<GivingInputMessage> _givingInputSub;
    /// <summary>
    /// While true, Update ignores all keyboard shortcuts.
    /// </summary>
    private bool _isGivingInput;

    void Start()
    {
        _rtsCamera = FindObjectOfType<RtsCamera>();
        _rtsCameraMouse = FindObjectOfType<RtsCameraMouse>();
        _rtsCameraKeys = FindObjectOfType<RtsCameraKeys>();

        _cameraPositions = new Dictionary<GUIState.Type, StationCameraTarget>()
            {
                { GUIState.Type.StationOverview, Overview },
                { GUIState.Type.VehicleManage, Garage},
                { GUIState.Type.PersonnelManage, Quarters },
                { GUIState.Type.PersonnelShop, Hire },
                { GUIState.Type.VehicleShop, Shop },
                { GUIState.Type.ToolShop, Tools }
            };

        // The subscription handles are kept so OnDestroy can unsubscribe exactly these.
        _unitSelectionChangedSub = AppManager.EventAggregator.Subscribe<UnitSelectionChangedMessage>(UnitSelectionChangedMessage);
        _givingInputSub = AppManager.EventAggregator.Subscribe<GivingInputMessage>(HandleGivingInputMessage);
        GUIState.GUIStateActivatedEvent += OnStateActivated;
        GUIState.GUIStateDeactivatedEvent += OnStateDeactivated;
    }

    private void OnDestroy()
    {
        AppManager.EventAggregator.UnSubscribe<UnitSelectionChangedMessage>(_unitSelectionChangedSub);
        AppManager.EventAggregator.UnSubscribe<GivingInputMessage>(_givingInputSub);
        _unitSelectionChangedSub = null;
        _givingInputSub = null;
        GUIState.GUIStateActivatedEvent -= OnStateActivated;
        GUIState.GUIStateDeactivatedEvent -= OnStateDeactivated;
    }

    private void UnitSelectionChangedMessage(UnitSelectionChangedMessage message)
    {
        // Deselections and units not at the station leave the camera unchanged.
        if (message.SelectedUnit == null || message.SelectedUnit.CurrentStatus != Unit.Status.AtStation)
            return;
        // Only a StationUnitMediator is used as a camera target. Other mediator types yield null
        // and are ignored.
        var mediator = StateObjectHolder.GetActiveStateObjectHolder().GetMediator(message.SelectedUnit) as StationUnitMediator;
        if (mediator != null)
            SetTarget(mediator);
    }

    private void HandleGivingInputMessage(GivingInputMessage message)
    {
        _isGivingInput = message.IsGivingInput;
    }

    void OnStateActivated(GUIState.Type state, GUIState.GUIStateActivatedDelegate activateDelegate)
    {
        // The delegate carried by the event runs before the camera moves, and it also runs for
        // states with no camera position.
        activateDelegate.Invoke();
        if (_cameraPositions.ContainsKey(state))
        {
            SetTarget(_cameraPositions[state]);
        }
    }

    void OnStateDeactivated(GUIState.Type state, GUIState.GUIStateActivatedDelegate deactivateDelegate)
    {

        deactivateDelegate.Invoke();
    }


    void Update()
    {
        if (_isGivingInput)
        {
            return;
        }
        
        // Keypad divide, on release, switches to the station overview state, but only while
        // UICamera.hoveredObject is null.
        if (Input.GetKeyUp(KeyCode.KeypadDivide) && UICamera.hoveredObject == null)
        {
            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.StationOverview);
        }

        // Number keys 1 to 3 map to floor indices 0 to 2.
        if (Input.GetKeyDown(KeyCode.Alpha1))
            ActivateFloor(0);

        if (Input.GetKeyDown(KeyCode.Alpha2))
            ActivateFloor(1);

        if (Input.GetKeyDown(KeyCode.Alpha3))
            ActivateFloor(2);
    }

    [ContextMenu("Active floor 1 ")]
    void ActivateFloor1()
    {
        ActivateFloor(0);
    }

    [ContextMenu("Active floor 2 ")]
    void ActivateFloor2()
    {
        ActivateFloor(1);
    }

    [ContextMenu("Active floor 3 ")]
    void ActivateFloor3()
    {
        ActivateFloor(2);
    }

    /// <summary>
    /// Floor activation runs before the camera settings change. Tilt and rotation for mouse and
    /// keys all follow AllowRotate. Example: Position.y = 5 and LookAtHeightOffset = 1.5 give a
    /// look-at height offset of 6.5. When rotation is not allowed, the fixed angle is applied
    /// before the jump.
    /// </summary>
    public void SetTarget(IStationCameraTarget target )
    {
        if (target == null)
            return;

        if(target.ActivateFloor)
            ActivateFloor(target.Floor);

        _rtsCamera.MaxDistance = target.MaxDist;
        _rtsCamera.MinDistance = target.MinDist;
        _rtsCamera.LookAtHeightOffset = target.Position.y + target.LookAtHeightOffset;

        _rtsCameraMouse.AllowTilt = target.AllowRotate;
        _rtsCameraMouse.AllowRotate = target.AllowRotate;
        _rtsCameraKeys.AllowTilt = target.AllowRotate;
        _rtsCameraKeys.AllowRotate = target.AllowRotate;
        
        if(!target.AllowRotate)
            _rtsCamera.Rotation = target.RotateAngle;

        _rtsCamera.JumpTo(target.Position, false);
    }

    /// <summary>
    /// FindIndex yields -1 for a floor not in Floors. ActivateFloor(-1) then disables every floor
    /// and turns off all their floor-specific objects.
    /// </summary>
    public void ActivateFloor(StationFloor floor)
    {
        var floorIndex = System.Array.FindIndex(Floors, obj => obj == floor);
        ActivateFloor(floorIndex);
    }

    public void ActivateFloor(int num)
    {
        // Only indices at or above the floor count are rejected, and negative indices pass
        // through.
        if (num >= Floors.Length)
        {
            Debug.LogWarning("Num is higher than floor count!");
            return;
        }

        // Runs from the top floor down. Example: 3 floors and num = 1 disable floor 2, enable
        // floors 1 and 0, and turn on floor-specific objects only on floor 1.
        for (int i = Floors.Length - 1; i >= 0; i--)
        {
            
            Floors[i].ToggleFloorSpecificObjects(i == num);
            
            if (i > num)
            {    //On a higher floor
                Floors[i].Disable();
            }

            else
            {
                Floors[i].Enable();
            }
        }
    }


}
