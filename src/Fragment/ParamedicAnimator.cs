/*
 * Extends the staff animator with paramedic behaviour. Init fills the use, carry, pick-up and
 * place tables, then subscribes both the inherited handlers and the stretcher and treatment
 * handlers, and OnDestroy removes them all. Each handler acts only when the message names this
 * animator's unit, turning stretcher setup, activation and insertion and medkit treatment into
 * Animator triggers and bools.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Fragment.R2;

namespace Fragment
{
    public class ParamedicAnimator : StaffAnimator
    {
        public const string MedkitUseName = "VictimTreatMedkit";
        public const string TreatCprName = "VictimTreatCPR";
        public const string TreatCprPushName = "VictimTreatCPRPush";
        public const string InsertStretcherName = "StretcherInsert";
        public const string UseStretcherName = "StretcherUse";
        public const string SetupStretcherName = "StretcherSetup";
        
        private ISubscription<SetupStretcherMessage> _setupStretcherSubscription;
        private ISubscription<ActivateStretcherMessage> _activateStretcherSubscription;
        private ISubscription<InsertStretcherMessage> _insertStretcherSubscription;
        private ISubscription<StartOrStopTreatingMessage> _startTreatingSubscription;

        /// <summary>
        /// base.Init must run first so the inherited setup is done before the tables are stored and
        /// handlers that touch the Animator are subscribed.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            InitUseAnimations();
            InitCarryAnimations();
            InitPickUpAnimations();
            InitPlaceAnimations();
            RegisterEventHandlers();
        }

        protected virtual void OnDestroy()
        {
            UnregisterEventHandlers();
        }

        /// <summary>
        /// Calls the base first so the staff subscriptions are released along with the four added
        /// here.
        /// </summary>
        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
            AppManager.EventAggregator.UnSubscribe(_setupStretcherSubscription);
            AppManager.EventAggregator.UnSubscribe(_activateStretcherSubscription);
            AppManager.EventAggregator.UnSubscribe(_insertStretcherSubscription);
            AppManager.EventAggregator.UnSubscribe(_startTreatingSubscription);
        }

        protected override void RegisterEventHandlers()
        {
            base.RegisterEventHandlers();
            _setupStretcherSubscription = AppManager.EventAggregator.Subscribe<SetupStretcherMessage>(HandleSetupStretcherMessage);
            _activateStretcherSubscription = AppManager.EventAggregator.Subscribe<ActivateStretcherMessage>(HandleActivateStretcherMessage);
            _insertStretcherSubscription = AppManager.EventAggregator.Subscribe<InsertStretcherMessage>(HandleInsertStretcherMessage);
            _startTreatingSubscription = AppManager.EventAggregator.Subscribe<StartOrStopTreatingMessage>(HandleTreatingMessage);
        }

        private void HandleSetupStretcherMessage(SetupStretcherMessage obj)
        {
            if (obj.PerformingStaff == CurrentUnit)
            {
                SetTrigger(SetupStretcherName);
            }
        }

        private void HandleActivateStretcherMessage(ActivateStretcherMessage obj)
        {
            if (obj.PerformingStaff == CurrentUnit)
            {
                SetBool(UseStretcherName, true);
            }
        }

        /// <summary>
        /// Clears the stretcher-in-use bool before firing the insert trigger, so the in-use state
        /// is off while the insert plays.
        /// </summary>
        private void HandleInsertStretcherMessage(InsertStretcherMessage obj)
        {
            if (obj.PerformingStaff == CurrentUnit)
            {
                SetBool(UseStretcherName, false);
                SetTrigger(InsertStretcherName);
            }
        }

        /// <summary>
        /// IsStarting drives the same MedkitUseName bool that the use table maps MedKit to, so
        /// starting or stopping treatment and starting or stopping MedKit use switch one parameter.
        /// </summary>
        private void HandleTreatingMessage(StartOrStopTreatingMessage obj)
        {
            if (obj.Unit == CurrentUnit)
            {
                SetBool(MedkitUseName, obj.IsStarting);
            }
        }

        /// <summary>
        /// A Stretcher maps to the same bool that the activate and insert handlers set, so
        /// equipping a Stretcher without its own AnimationName turns the in-use state on as well.
        /// </summary>
        private void InitCarryAnimations()
        {
            var carryToolAnimations = new Dictionary<Type, string>
                                          {
                                              {typeof(Stretcher), UseStretcherName}
                                          };
            InitCarryToolAnimations(carryToolAnimations);
        }

        private void InitUseAnimations()
        {
            var useToolAnimations = new Dictionary<Type, string>
                                        {
                                            {typeof(MedKit), MedkitUseName}
                                        };
            InitUseToolAnimations(useToolAnimations);
        }

        /// <summary>
        /// All three kits share the one-handed pick-up trigger. A type not listed here, such as
        /// Stretcher, makes PickUpTool log a warning instead.
        /// </summary>
        private void InitPickUpAnimations()
        {
            var pickUpToolAnimations = new Dictionary<Type, string>
                                           {
                                               {typeof(MedKit), Tool1HPickupName},
                                               {typeof(DoctorKit), Tool1HPickupName},
                                               {typeof(Defibrillator), Tool1HPickupName},
                                           };
            InitPickUpToolAnimations(pickUpToolAnimations);
        }

        /// <summary>
        /// Mirrors the pick-up table, using the one-handed place trigger.
        /// </summary>
        private void InitPlaceAnimations()
        {
            var placeToolAnimation = new Dictionary<Type, string>
                                         {
                                             {typeof(MedKit), Tool1HPlaceName},
                                             {typeof(DoctorKit), Tool1HPlaceName},
                                             {typeof(Defibrillator), Tool1HPlaceName}
                                         };
            InitPlaceToolAnimations(placeToolAnimation);
        }

        /// <summary>
        /// Runs the base reset, then sets each of the six paramedic parameters to false. The faint
        /// handler in the base class calls Reset before fainting.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetBool(MedkitUseName, false);
            SetBool(TreatCprName, false);
            SetBool(TreatCprPushName, false);
            SetBool(InsertStretcherName, false);
            SetBool(UseStretcherName, false);
            SetBool(SetupStretcherName, false);
        }
    }
}
