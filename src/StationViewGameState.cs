/// <summary>
/// Game state for the station screen. Setting it up pauses the map clock and creates every station
/// sub-screen in one go.
/// </summary>
public class StationViewGameState : GameState {
	
	
	//-----------------------------------------
	//----- INIT --------------------------
	//-----------------------------------------
	#region INIT
	
	
	//************************* CONSTRUCTOR **********************
	//NOTE: The constructor does not run in time for the initState to live in Awake...THAT'S WHY IT IS PLACED BELOW!
	public StationViewGameState() {
		
	}	
	
	
	protected override void InitState() {
		
		//:::::::::::::::::::::::::::::::::::::::
		//------------------------
		//: type
		//------------------------
		//SET THE ENUM TYPE - USED IN "is" statements throughout classes to know which "state"/mode has been reached
		SetType(GameState.Type.Station);
		
	}	
	/// <summary>
	/// The flag is set on the single shared map time object, so every reader of AppManager.Time
	/// sees the pause. Nothing in this state clears the flag again.
	/// </summary>
	protected override void SetStateTimes() {
		//Map TIME
		//--map pause - app-manager(time) holds refernece to the ONE time object for game
		AppManager.Time.MapTime.IsPaused = true;
	}
	
	
	/// <summary>
	/// One substate is created per GUI type used by the station screen. A None substate is created
	/// along with them.
	/// </summary>
	protected override void InitSubstates() {
		//OVERVIEW
		CreateNewState(GUIState.Type.StationOverview);	
		
		CreateNewState(GUIState.Type.PersonnelShop);
		CreateNewState(GUIState.Type.VehicleShop);
		CreateNewState(GUIState.Type.ToolShop);
		
		CreateNewState(GUIState.Type.VehicleManage);
		CreateNewState(GUIState.Type.PersonnelManage);

		CreateNewState(GUIState.Type.VehicleOverview);
		CreateNewState(GUIState.Type.VehiclePersonnel);
		CreateNewState(GUIState.Type.VehicleTools);
		CreateNewState(GUIState.Type.VehicleSlots);
		CreateNewState(GUIState.Type.VehicleCustomize);
		CreateNewState(GUIState.Type.VehicleRepair);
		
		CreateNewState(GUIState.Type.VehiclePurchased);
		CreateNewState(GUIState.Type.PersonnelHired);
		
		CreateNewState(GUIState.Type.ConfirmVehicleRemove);
		CreateNewState(GUIState.Type.ConfirmStaffRemove);
		
		CreateNewState(GUIState.Type.ManageSelectedVehicle);
		CreateNewState(GUIState.Type.ManageSelectedPersonnel);
		
		CreateNewState(GUIState.Type.SaveGame);
		CreateNewState(GUIState.Type.LoadGame);

		CreateNewState(GUIState.Type.None);
	}
	
	
	#endregion		
	
	//-----------------------------------------
	//----- GETTER / SETTERS --------------------------
	//-----------------------------------------
	#region GETTERS-SETTERS
	
	public override bool KeepInMemory {
		get {
			//this isn't needed to save memory, because there is never going to be more than one
			return false;
		}
	}
	
	#endregion
	
}
