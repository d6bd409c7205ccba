/*
 * Scene object holder for the map state. While enabled it listens for answered events and accepted
 * dispatches: an end-game answer returns to the main menu, and an enterable dispatch switches to
 * the mission state. When it is enabled after a finished mission, it publishes a mission reset and
 * re-crews and re-equips every player vehicle before the base holder runs. Mediators for map
 * models are built on demand from the serialized MediatorMappings table and cached per model
 * instance in _mediators.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using Fragment.R2;
using Fragment.R2.EventSystem;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;

namespace Fragment.R2.Map {

    public class MapViewStateObjectHolder : StateObjectHolder {
        /// <summary>
        /// CreateMediator searches these in order and takes the first entry whose model type is the
        /// model's type or a base of it. For example, a Vehicle entry listed before a FireEngine
        /// entry would give a FireEngine model the Vehicle's mediator.
        /// </summary>
        public MediatorMapping[] MediatorMappings;

        [System.Serializable]
        public struct MediatorMapping {
            [SubTypeField(typeof(IModel))]
            public SerializedType ModelType;
            [SubTypeField(typeof(IMediator))]
            public SerializedType MediatorType;
        }

        public MissionSpawner MissionSpawner;
        public float MapScale = 0.2f;

        private readonly Dictionary<IModel, IMediator> _mediators = new Dictionary<IModel, IMediator>();

        public override GameState.Type CurrentGameState {
            get {
                return GameState.Type.Map;
            }
        }

        private ISubscription<EventAnsweredMessage> _eventAnsweredSub;
        private ISubscription<DispatchAcceptedMessage> _dispatchAcceptedSub;

        /// <summary>
        /// Subscriptions are taken here and dropped in OnDisable, so both handlers only run while
        /// this holder is enabled.
        /// </summary>
        protected override void OnEnable() {
            _eventAnsweredSub = AppManager.EventAggregator.Subscribe<EventAnsweredMessage>(HandleEventAnswered);
            _dispatchAcceptedSub = AppManager.EventAggregator.Subscribe<DispatchAcceptedMessage>(HandleDispatchAccepted);

            if (AppManager.Game.CurrentMission != null && AppManager.Game.CurrentMission.MissionEnded) {
                AppManager.EventAggregator.Publish(new ResetMissionMessage());

                Vehicle[] vehicles = AppManager.Game.CurrentPlayerData.PlayerVehicles;

                foreach (Vehicle vehicle in vehicles) {
                    // Staff still listed as associated with the vehicle are added back to it once
                    // the mission reset has been published.
                    foreach (Staff staffMember in vehicle.AssociatedStaff) {
                        vehicle.AddStaffMemberToVehicle(staffMember);
                    }

                    // Each vehicle's tools are reset once, whatever its crew.
                    foreach (ToolModel tool in vehicle.Tools)
                        tool.Reset();
                }
            }

            base.OnEnable();
        }
            
        protected virtual void OnDisable() {
            AppManager.EventAggregator.UnSubscribe(_eventAnsweredSub);
            _eventAnsweredSub = null;
            AppManager.EventAggregator.UnSubscribe(_dispatchAcceptedSub);
            _dispatchAcceptedSub = null;
        }

        private void HandleEventAnswered(EventAnsweredMessage message) {
            // Answers whose response does not end the game are ignored here.
            if (message.Response.EndGame) {
                GameStateControl.Instance.SetStateByType(GameState.Type.MainMenu);
            }
        }

        /// <summary>
        /// An accepted dispatch that can be entered becomes the current mission: its vehicles are
        /// on site and the mission's scene is loaded.
        /// </summary>
        private void HandleDispatchAccepted(DispatchAcceptedMessage message) {
            Dispatch dispatch = message.Dispatch;
            // A dispatch that cannot be entered changes nothing: no mission, scene or vehicle
            // status is set.
            if (!dispatch.CanBeEntered) return;

            // The mission and its scene are set before the state change, because GameStateControl
            // looks the scene up by state when it loads the Mission state.
            AppManager.Game.CurrentMission = dispatch.Mission;
            SceneConfig.SetSceneForState(GameState.Type.Mission, dispatch.MissionData.Scene);

            foreach (DispatchVehicleMediator vehicle in dispatch.Vehicles) {
                vehicle.CurrentStatus = Unit.Status.OnMission;
            }

            GameStateControl.Instance.SetStateByType(GameState.Type.Mission);
        }

        // --- UNITS ---

        protected override void AddUnits() {
        }

        // --- MEDIATORS, VIEWS ---

        protected override void InitObjectHolder() {
            AddManager(MissionSpawner);
        }

        #region IMediatorFactory

        protected override IMediator CreateMediator(IModel model) {
            if (model == null) return null;

            Type modelType = model.GetType();

            foreach (MediatorMapping mapping in MediatorMappings) {
                if (mapping.ModelType.InnerType.IsAssignableFrom(modelType)) {
                    // The model is passed as the only constructor argument, so each mapped
                    // mediator type needs a constructor that accepts it.
                    var result = Activator.CreateInstance((Type)mapping.MediatorType, model) as IMediator;

                    // This is reached from GetMediator after a cache miss, so the key is new when
                    // it is added here.
                    _mediators.Add(model, result);
                    return result;
                }
            }

            Debug.LogError("Could not found a mediator for model " + model.GetType().Name);
            return null;
        }

        public override IMediator GetMediator(IModel model) {
            if (model == null) return null;

            IMediator result;
            // A cache hit returns the same mediator for the same model instance on every later
            // call.
            if (_mediators.TryGetValue(model, out result)) return result;

            return CreateMediator(model);
        }

        #endregion

        //------- MISC -------
        protected override void AfterInitActions() {
        }
    }
}
