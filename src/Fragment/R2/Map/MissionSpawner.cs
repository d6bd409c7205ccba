using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using Fragment.R2.SpawnSystem;
using UnityEngine;

namespace Fragment.R2.Map
{
    /// <summary>
    /// Creates a dispatch for a mission from the randomizer's pools each time SpawnInterval of map
    /// time has passed, at one of the spawn points, and removes the dispatches that were declined,
    /// ran out of time while no vehicle was sent or whose mission has ended. It gives every
    /// dispatch the EventAggregator and the MediatorMap, the restored ones too.
    /// </summary>
    public class MissionSpawner : MonoBehaviour, IManager, IDispatchMediatorMap
    {
        public MissionRandomizer Randomizer;
        public Transform[] SpawnPoints;
        public float SpawnInterval = 60f;
        public int MaxDispatches = 3;
        /// <summary>
        /// Map time a new dispatch waits for vehicles; none when zero.
        /// </summary>
        public float ResponseTimeLimit = 120f;

        private float _timeToNextSpawn;
        private ISubscription<DispatchCreatedMessage> _createdSub;

        private static DispatchManager Dispatches
        {
            get { return AppManager.Game.Dispatch; }
        }

        void Awake()
        {
            _timeToNextSpawn = SpawnInterval;
            // Also while the map is hidden: a save may be loaded from another state.
            _createdSub = AppManager.EventAggregator.Subscribe<DispatchCreatedMessage>(HandleDispatchCreated, false);
        }

        /// <summary>
        /// Dispatches restored while the map was being built came before the subscription.
        /// </summary>
        void Start()
        {
            foreach (Dispatch dispatch in Dispatches.ActiveDispatches)
            {
                SetUp(dispatch);
            }
        }

        void Update()
        {
            float deltaTime = AppManager.Time.MapTime.DeltaTime;

            foreach (Dispatch dispatch in Dispatches.ActiveDispatches)
            {
                // Only a dispatch that no vehicle was sent to waits out its time limit.
                bool waiting = dispatch.Vehicles.Length == 0;
                if (waiting)
                {
                    dispatch.AdjustRemainingTime(-deltaTime);
                }

                if (dispatch.CurrentStatus == Dispatch.Status.Declined || dispatch.Mission.MissionEnded
                    || (waiting && dispatch.HasTimeLimit && dispatch.RemainingTime <= 0f))
                {
                    Dispatches.RemoveDispatch(dispatch);
                }
            }

            _timeToNextSpawn -= deltaTime;
            if (_timeToNextSpawn <= 0f)
            {
                _timeToNextSpawn += SpawnInterval;
                if (Dispatches.ActiveDispatches.Length < MaxDispatches)
                {
                    SpawnDispatch();
                }
            }
        }

        /// <summary>
        /// Null when the randomizer has no mission to give.
        /// </summary>
        public Dispatch SpawnDispatch()
        {
            MissionData missionData = Randomizer.GetRandomMission();
            if (missionData == null)
            {
                return null;
            }

            int spawnPointId = Random.Range(0, SpawnPoints.Length);
            var dispatch = new Dispatch(Dispatches.GetNextId(), missionData, SpawnPoints[spawnPointId].position, spawnPointId);
            if (ResponseTimeLimit > 0f)
            {
                dispatch.ResponseTimeLimit = ResponseTimeLimit;
            }

            Dispatches.AddDispatch(dispatch);
            return dispatch;
        }

        public void CleanUp()
        {
            AppManager.EventAggregator.UnSubscribe(_createdSub);
            _createdSub = null;
        }

        /// <summary>
        /// A vehicle that was sent keeps the mediator its dispatch holds (after a load, the
        /// restored one); any other gets the map's.
        /// </summary>
        public DispatchVehicleMediator GetMediator(Vehicle vehicle)
        {
            foreach (Dispatch dispatch in Dispatches.ActiveDispatches)
            {
                foreach (DispatchVehicleMediator mediator in dispatch.AssignedVehicles)
                {
                    if (mediator.VehicleModel == vehicle)
                    {
                        return mediator;
                    }
                }
            }

            return StateObjectHolder.GetStateObject(GameState.Type.Map).GetComponent<StateObjectHolder>().GetMediator(vehicle) as DispatchVehicleMediator;
        }

        private void HandleDispatchCreated(DispatchCreatedMessage msg)
        {
            SetUp(msg.Dispatch);
        }

        private void SetUp(Dispatch dispatch)
        {
            dispatch.EventAggregator = AppManager.EventAggregator;
            dispatch.MediatorMap = this;
        }
    }
}
