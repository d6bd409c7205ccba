/*
 * Runs a timed stretcher setup for a paramedic. Begin announces the setup, Update waits out the
 * paramedic model's setup time, and End activates and equips the stretcher and snaps it to the
 * paramedic.
 */
using UnityEngine;
using Fragment;



public class AttachToStretcherTask : StaffTask {
    public AttachToStretcherTask(StaffMediator staff) : base(staff) {}

	public ParamedicMediator PerformingParamedic {
		get { return PerformingUnit as ParamedicMediator; }
	}
	
	protected override void InitTime ()
	{
		// Needs the performing unit to be a ParamedicMediator, because PerformingParamedic casts
		// with "as".
		TotalTimeTaskTakes = PerformingParamedic.ParamedicModel.SetupTime;
	}
	
	public override void Begin()
	{
		base.Begin ();	

		StretcherMediator stretcher = PerformingUnit.CurrentTool as StretcherMediator;
		// Without a stretcher in hand, nothing is announced.
		if(stretcher != null){
			AppManager.EventAggregator.Publish(new SetupStretcherMessage(PerformingUnit,stretcher));
		}
	}
	
	public override void Update ()
	{
		
		if(TaskTimer())
			EndTask();	
	}
	
	public override void End ()
	{
		StretcherMediator stretcher = PerformingUnit.CurrentTool as StretcherMediator;
		if(stretcher != null){
			AppManager.EventAggregator.Publish(new ActivateStretcherMessage(PerformingUnit,stretcher,true));
			AppManager.EventAggregator.Publish(new ToolEquipMessage(PerformingUnit,stretcher));
			// A zero offset and identity rotation seat the stretcher exactly on the node.
			stretcher.CurrentView.SetTransform(PerformingParamedic.GetStretcherToolNode(),Vector3.zero, Quaternion.identity);
		}

	}
}
